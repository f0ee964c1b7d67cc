namespace Integrador.Classes
{
    public class DominioIT
    {
        /// <summary>
        /// Layout da solicitação (IDLAYOUT de ITGSOLICITACAO).
        /// </summary>
        public enum DomTipoLayoutSolicitacao
        {
            PAGAMENTOS = 1,
            COLETA_SOFT = 2,
            VALIDADORES_ITEL = 3,
            VALIDADORES_PRO_SOFT = 4,
            COBRANCA_ITAU = 5,
            BILHETAGEM_SODEXO = 6
        }
    }
}
