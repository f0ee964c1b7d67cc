using System;
using System.Data.OracleClient;

namespace Integrador.Classes.ItgSolicitacaoDet2
{
    public class ITGSOLICITACAODET2
    {
        /// <summary>
        /// Insere os arquivos de coleta da tabela na transação do chamador.
        /// </summary>
        public void Gravar(DsITGSOLICITACAODET2.ITGSOLICITACAODET2DataTable dt, OracleConnection cnx, OracleTransaction tx)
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
    }
}
