using System;
using System.Data;
using System.Data.OracleClient;

namespace Integrador.Classes
{
    /// <summary>
    /// Gravação das tabelas tipadas do integrador: cada coluna da linha vai como parâmetro de
    /// mesmo nome, dentro da transação do chamador.
    /// </summary>
    internal static class GRAVACAO
    {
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
