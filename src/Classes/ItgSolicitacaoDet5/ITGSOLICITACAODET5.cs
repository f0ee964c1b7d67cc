using System;
using System.Data.OracleClient;

namespace Integrador.Classes.ItgSolicitacaoDet5
{
    public class ITGSOLICITACAODET5
    {
        /// <summary>
        /// Insere o registro da solicitação na transação do chamador.
        /// </summary>
        public void Gravar(DsITGSOLICITACAODET5.ITGSOLICITACAODET5DataTable dt, OracleConnection cnx, OracleTransaction tx)
        {
            try
            {
                ACESSODADOS.Inserir(dt, cnx, tx);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtém as linhas preparadas para a solicitação, por SEQRETORNO e SEQLINHA, de modo que a
        /// linha 1 de cada arquivo venha antes das demais.
        /// </summary>
        public DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTADataTable GetItgSolicitacaoDet5(string idSolicitacao, string connectionString)
        {
            try
            {
                DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTADataTable dt = new DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTADataTable();
                ACESSODADOS.PesquisarPorSolicitacao(dt, "SEQLINHA, DATAARQUIVO, LINHA, SEQRETORNO", "SEQRETORNO, SEQLINHA", idSolicitacao, connectionString);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
