using System;
using System.Data;
using System.Data.OracleClient;
using Utils.Classes;

namespace Integrador.Classes.ItgSolicitacaoDet4
{
    public class ITGSOLICITACAODET4
    {
        /// <summary>
        /// Insere o registro da solicitação na transação do chamador.
        /// </summary>
        public void Gravar(DsITGSOLICITACAODET4.ITGSOLICITACAODET4DataTable dt, OracleConnection cnx, OracleTransaction tx)
        {
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    GRAVACAO.Inserir(dr, cnx, tx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtém as linhas preparadas para a solicitação, por DATAARQUIVO e SEQLINHA, de modo que a
        /// linha 1 de cada arquivo venha antes das demais.
        /// </summary>
        public DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTADataTable GetItgSolicitacaoDet4(string idSolicitacao, string connectionString)
        {
            try
            {
                DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTADataTable dt = new DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTADataTable();
                READ.CamposPesq2 campos = new READ.CamposPesq2(1);

                campos.ListaCampos[0].NomeCampo = "IDSOLICITACAO";
                campos.ListaCampos[0].NomeParametro = "IDSOLICITACAO";
                campos.ListaCampos[0].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[0].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[0].ValorPesquisa = idSolicitacao;

                READ.Pesquisar(dt, "ITGSOLICITACAODET4_CONSULTA", campos, "SEQLINHA, DATAARQUIVO, LINHA", "DATAARQUIVO, SEQLINHA", null, connectionString);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
