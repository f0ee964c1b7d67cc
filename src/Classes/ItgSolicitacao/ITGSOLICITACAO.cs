/*
 * Looks up and saves ITGSOLICITACAO records. The lookup builds a two-field equality filter for
 * READ.Pesquisar and returns the first matching typed row. Gravar writes a row through ACESSODADOS
 * inside the connection and transaction the caller supplies, so the caller decides when to commit.
 * Both methods rethrow any failure as a plain Exception carrying only the original message, so
 * callers cannot catch it by its original exception type.
 */
using System;
using System.Data.OracleClient;
using Utils.Classes;

namespace Integrador.Classes.ItgSolicitacao
{
    public class ITGSOLICITACAO
    {
        /// <summary>
        /// Obtém a solicitação pelo id; com situacao informada, só se estiver nessa situação.
        /// Retorna null quando não encontra.
        /// </summary>
        public DsITGSOLICITACAO.ITGSOLICITACAORow GetItgSolicitacaoFindByIdSolicitacao(string idSolicitacao, string situacao, string connectionString)
        {
            try
            {
                DsITGSOLICITACAO.ITGSOLICITACAODataTable dt = new DsITGSOLICITACAO.ITGSOLICITACAODataTable();
                // Two filter slots are requested here, and both indexes 0 and 1 are filled below.
                READ.CamposPesq2 campos = new READ.CamposPesq2(2);

                campos.ListaCampos[0].NomeCampo = "IDSOLICITACAO";
                campos.ListaCampos[0].NomeParametro = "IDSOLICITACAO";
                // The id arrives as a string but is compared as a number.
                campos.ListaCampos[0].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[0].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[0].ValorPesquisa = idSolicitacao;

                campos.ListaCampos[1].NomeCampo = "SITUACAO";
                campos.ListaCampos[1].NomeParametro = "SITUACAO";
                campos.ListaCampos[1].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[1].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[1].ValorPesquisa = situacao;

                READ.Pesquisar(dt, "ITGSOLICITACAO", campos,
                    "IDSOLICITACAO, IDLAYOUT, IDUSUARIO, DATAINICIAL, DATAFINAL, DATAREGISTRO, SITUACAO, DATASITUACAO, DESCERRO, PARAMETRO",
                    null, null, connectionString);
                // When several rows match, only the first one is returned.
                return dt.Rows.Count > 0 ? dt[0] : null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Incluir grava a linha com um novo id e o retorna; Alterar grava os valores da linha.
        /// </summary>
        public decimal Gravar(DsITGSOLICITACAO.ITGSOLICITACAORow dr, AcoesPagina acao, OracleConnection cnx, OracleTransaction tx)
        {
            try
            {
                if (acao == AcoesPagina.Incluir)
                {
                    // The new id is generated on the caller's connection and transaction and
                    // stored on the row before Inserir. The inserted row therefore carries it, and
                    // the value returned at the end is that new id.
                    dr.IDSOLICITACAO = ACESSODADOS.NovoId("ITGSOLICITACAO", "IDSOLICITACAO", cnx, tx);
                    ACESSODADOS.Inserir(dr, cnx, tx);
                }
                else if (acao == AcoesPagina.Alterar)
                {
                    ACESSODADOS.Executar("UPDATE ITGSOLICITACAO SET IDLAYOUT = :IDLAYOUT, IDUSUARIO = :IDUSUARIO, DATAINICIAL = :DATAINICIAL, DATAFINAL = :DATAFINAL, " +
                        "DATAREGISTRO = :DATAREGISTRO, SITUACAO = :SITUACAO, DATASITUACAO = :DATASITUACAO, DESCERRO = :DESCERRO, PARAMETRO = :PARAMETRO " +
                        "WHERE IDSOLICITACAO = :IDSOLICITACAO", dr, cnx, tx);
                }
                return dr.IDSOLICITACAO;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
