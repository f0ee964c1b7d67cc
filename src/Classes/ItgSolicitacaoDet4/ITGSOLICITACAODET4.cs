using System;
using System.Data.OracleClient;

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
                ACESSODADOS.Inserir(dt, cnx, tx);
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
                ACESSODADOS.PesquisarPorSolicitacao(dt, "SEQLINHA, DATAARQUIVO, LINHA", "DATAARQUIVO, SEQLINHA", idSolicitacao, connectionString);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
