/*
 * Reads cash registers from the ITGCAIXA table into the typed ITGCAIXADataTable. Both public
 * methods end in one private search that fills five equality filters and passes them, with a fixed
 * column list and IDCAIXA ordering, to READ.Pesquisar. The overload without a connection string
 * takes it from the application configuration, while the lookup by id takes it from the caller and
 * keeps only the first row. Errors reach callers as a plain Exception carrying the original
 * message.
 */
using System;
using System.Configuration;
using Integrador.Classes.ItgCaixa;
using Utils.Classes;

namespace Integrador.Classes.Caixa
{
    public class ITGCAIXA
    {
        /// <summary>
        /// Obtém os caixas cadastrados; filtros vazios não restringem. Lê a base do integrador
        /// pela connection string ConnectionStringOracleProvider da configuração.
        /// </summary>
        public DsITGCAIXA.ITGCAIXADataTable GetItgCaixa(string idCaixa, string descricao, string idIntegracao, string tipoIntegracao, string situacao)
        {
            // The indexer returns null when no connection string with this name is configured, so
            // reading ConnectionString then throws a NullReferenceException before any query runs.
            return GetItgCaixa(idCaixa, descricao, idIntegracao, tipoIntegracao, situacao,
                ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);
        }

        /// <summary>
        /// Obtém o caixa pelo id, ou null quando ele não está cadastrado.
        /// </summary>
        public DsITGCAIXA.ITGCAIXARow GetItgCaixaFindByIDCAIXA(string idCaixa, string connectionString)
        {
            // Only the id filter is given; the other four filters are passed as null.
            DsITGCAIXA.ITGCAIXADataTable dt = GetItgCaixa(idCaixa, null, null, null, null, connectionString);
            // Rows come ordered by IDCAIXA, so if several rows match, the one with the lowest
            // IDCAIXA is returned; zero rows gives null rather than an exception.
            return dt.Rows.Count > 0 ? dt[0] : null;
        }

        private DsITGCAIXA.ITGCAIXADataTable GetItgCaixa(string idCaixa, string descricao, string idIntegracao, string tipoIntegracao, string situacao, string connectionString)
        {
            try
            {
                DsITGCAIXA.ITGCAIXADataTable dt = new DsITGCAIXA.ITGCAIXADataTable();
                // The count of five must match the ListaCampos slots filled below; each slot pairs
                // a column with a parameter of the same name and an equality test.
                READ.CamposPesq2 campos = new READ.CamposPesq2(5);

                campos.ListaCampos[0].NomeCampo = "IDCAIXA";
                campos.ListaCampos[0].NomeParametro = "IDCAIXA";
                campos.ListaCampos[0].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[0].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[0].ValorPesquisa = idCaixa;

                campos.ListaCampos[1].NomeCampo = "DESCRICAO";
                campos.ListaCampos[1].NomeParametro = "DESCRICAO";
                // DESCRICAO is the only filter searched as text; the other four are numeric.
                campos.ListaCampos[1].TipoCampo = READ.DomTipoCampo.Texto;
                campos.ListaCampos[1].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[1].ValorPesquisa = descricao;

                campos.ListaCampos[2].NomeCampo = "IDINTEGRACAO";
                campos.ListaCampos[2].NomeParametro = "IDINTEGRACAO";
                campos.ListaCampos[2].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[2].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[2].ValorPesquisa = idIntegracao;

                campos.ListaCampos[3].NomeCampo = "TIPOINTEGRACAO";
                campos.ListaCampos[3].NomeParametro = "TIPOINTEGRACAO";
                campos.ListaCampos[3].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[3].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[3].ValorPesquisa = tipoIntegracao;

                campos.ListaCampos[4].NomeCampo = "SITUACAO";
                campos.ListaCampos[4].NomeParametro = "SITUACAO";
                campos.ListaCampos[4].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[4].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[4].ValorPesquisa = situacao;

                // The eleven selected columns match, name for name, the eleven columns of
                // ITGCAIXADataTable; keep the two lists in step.
                READ.Pesquisar(dt, "ITGCAIXA", campos,
                    "IDCAIXA, DESCRICAO, IDINTEGRACAO, TIPOINTEGRACAO, SITUACAO, CODEMPRESA, CODFILIAL, CODBANCO, CODAGENCIA, CODCONTA, CODCENTROCUSTO",
                    "IDCAIXA", null, connectionString);
                return dt;
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so callers receive a plain Exception without
                // the original type or stack trace.
                throw new Exception(ex.Message);
            }
        }
    }
}
