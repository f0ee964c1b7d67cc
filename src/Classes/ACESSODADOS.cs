using System;
using System.Data;
using System.Data.OracleClient;
using Utils.Classes;

namespace Integrador.Classes
{
    /// <summary>
    /// Acesso às tabelas do integrador pelas tabelas tipadas de mesmo nome. Na gravação cada
    /// coluna da linha vai como parâmetro de mesmo nome, dentro da transação do chamador.
    /// </summary>
    internal static class ACESSODADOS
    {
        /// <summary>
        /// Preenche a tabela com as linhas da solicitação; sem id, com todas as linhas.
        /// </summary>
        public static void PesquisarPorSolicitacao(DataTable tabela, string select, string orderBy, string idSolicitacao, string connectionString)
        {
            READ.CamposPesq2 campos = new READ.CamposPesq2(1);

            campos.ListaCampos[0].NomeCampo = "IDSOLICITACAO";
            campos.ListaCampos[0].NomeParametro = "IDSOLICITACAO";
            campos.ListaCampos[0].TipoCampo = READ.DomTipoCampo.Numero;
            campos.ListaCampos[0].TipoPesquisa = READ.DomTipoPesq.Igual;
            campos.ListaCampos[0].ValorPesquisa = idSolicitacao;

            READ.Pesquisar(tabela, tabela.TableName, campos, select, orderBy, null, connectionString);
        }

        /// <summary>
        /// Próximo id da tabela: o maior id gravado mais um.
        /// </summary>
        public static decimal NovoId(string tabela, string coluna, OracleConnection cnx, OracleTransaction tx)
        {
            OracleCommand cmd = Comando("SELECT COALESCE(MAX(" + coluna + "), 0) + 1 FROM " + tabela, cnx, tx);
            return Convert.ToDecimal(cmd.ExecuteScalar());
        }

        /// <summary>
        /// Insere a linha na tabela de mesmo nome da tabela tipada.
        /// </summary>
        public static void Inserir(DataRow dr, OracleConnection cnx, OracleTransaction tx)
        {
            string colunas = string.Empty;
            string parametros = string.Empty;
            foreach (DataColumn coluna in dr.Table.Columns)
            {
                colunas += (colunas == string.Empty ? "" : ", ") + coluna.ColumnName;
                parametros += (parametros == string.Empty ? ":" : ", :") + coluna.ColumnName;
            }
            Executar("INSERT INTO " + dr.Table.TableName + " (" + colunas + ") VALUES (" + parametros + ")", dr, cnx, tx);
        }

        /// <summary>
        /// Insere todas as linhas da tabela.
        /// </summary>
        public static void Inserir(DataTable dt, OracleConnection cnx, OracleTransaction tx)
        {
            foreach (DataRow dr in dt.Rows)
            {
                Inserir(dr, cnx, tx);
            }
        }

        /// <summary>
        /// Executa o comando com o valor de cada coluna da linha como parâmetro.
        /// </summary>
        public static void Executar(string sql, DataRow dr, OracleConnection cnx, OracleTransaction tx)
        {
            OracleCommand cmd = Comando(sql, cnx, tx);
            foreach (DataColumn coluna in dr.Table.Columns)
            {
                cmd.Parameters.AddWithValue(coluna.ColumnName, dr[coluna]);
            }
            cmd.ExecuteNonQuery();
        }

        private static OracleCommand Comando(string sql, OracleConnection cnx, OracleTransaction tx)
        {
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = cnx;
            cmd.Transaction = tx;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            return cmd;
        }
    }
}
