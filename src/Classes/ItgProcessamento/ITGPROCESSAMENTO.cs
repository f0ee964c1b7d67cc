using System;
using System.Data.OracleClient;
using Utils.Classes;

namespace Integrador.Classes.ItgProcessamento
{
    public class ITGPROCESSAMENTO
    {
        /// <summary>
        /// Obtém a fila de processamento na ordem de entrada.
        /// </summary>
        public DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable GetItgProcessamento(string connectionString)
        {
            return GetItgProcessamento(null, connectionString);
        }

        /// <summary>
        /// Obtém a linha da fila da solicitação, ou null quando ela não está na fila.
        /// </summary>
        public DsITGPROCESSAMENTO.ITGPROCESSAMENTORow GetItgProcessamentoFindByIdSolicitacao(string idSolicitacao, string connectionString)
        {
            DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable dt = GetItgProcessamento(idSolicitacao, connectionString);
            return dt.Rows.Count > 0 ? dt[0] : null;
        }

        private DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable GetItgProcessamento(string idSolicitacao, string connectionString)
        {
            try
            {
                DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable dt = new DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable();
                ACESSODADOS.PesquisarPorSolicitacao(dt, "IDPROCESSAMENTO, IDSOLICITACAO", "IDPROCESSAMENTO", idSolicitacao, connectionString);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Incluir grava a linha com um novo id; Excluir remove a linha da fila.
        /// </summary>
        public void Gravar(DsITGPROCESSAMENTO.ITGPROCESSAMENTORow dr, AcoesPagina acao, OracleConnection cnx, OracleTransaction tx)
        {
            try
            {
                if (acao == AcoesPagina.Incluir)
                {
                    dr.IDPROCESSAMENTO = ACESSODADOS.NovoId("ITGPROCESSAMENTO", "IDPROCESSAMENTO", cnx, tx);
                    ACESSODADOS.Inserir(dr, cnx, tx);
                }
                else if (acao == AcoesPagina.Excluir)
                {
                    ACESSODADOS.Executar("DELETE FROM ITGPROCESSAMENTO WHERE IDPROCESSAMENTO = :IDPROCESSAMENTO", dr, cnx, tx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
