using System;
using System.Data.OracleClient;
using Utils.Classes;

namespace Integrador.Classes.ItgSolicitacaoDet1
{
    public class ITGSOLICITACAODET1
    {
        /// <summary>
        /// Insere os lançamentos da tabela na transação do chamador (a única ação usada é Incluir).
        /// </summary>
        public void Gravar(DsITGSOLICITACAODET1.ITGSOLICITACAODET1DataTable dt, AcoesPagina acao, OracleConnection cnx, OracleTransaction tx)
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
