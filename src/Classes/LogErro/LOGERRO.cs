/*
 * Writes one error record to LOGERRO on a connection of its own, opened and closed within the
 * call. The record is therefore committed independently of any transaction the caller has open,
 * and it remains even if that transaction is rolled back. The database computes the id inside the
 * same INSERT ... SELECT statement. Failures are rethrown as a plain Exception carrying only the
 * message.
 */
using System;
using System.Data;
using System.Data.OracleClient;

namespace Sincronizador.Classes.LogErro
{
    public class LOGERRO
    {
        /// <summary>
        /// Grava um registro de erro em LOGERRO, com o próximo id da tabela.
        /// </summary>
        public void Inserir(DateTime dataErro, int idEmpresa, int idUsuario, string siglaModulo, int idFuncionalidade, string modulo, string tela, string metodo, string descricao, string observacao, string connectionString)
        {
            try
            {
                // The using block closes the connection even when the insert throws.
                using (OracleConnection cnx = new OracleConnection(connectionString))
                {
                    cnx.Open();
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = cnx;
                    cmd.CommandType = CommandType.Text;
                    // COALESCE gives an id of 1 for an empty table. With a highest existing id of
                    // 41, the new record gets 42.
                    cmd.CommandText = "INSERT INTO LOGERRO (IDLOGERRO, DATAERRO, IDEMPRESA, IDUSUARIO, SIGLAMODULO, IDFUNCIONALIDADE, MODULO, TELA, METODO, DESCRICAO, OBSERVACAO) " +
                        "SELECT COALESCE(MAX(IDLOGERRO), 0) + 1, :DATAERRO, :IDEMPRESA, :IDUSUARIO, :SIGLAMODULO, :IDFUNCIONALIDADE, :MODULO, :TELA, :METODO, :DESCRICAO, :OBSERVACAO FROM LOGERRO";
                    // The parameter names are given without the colon and bind to the :NAME
                    // placeholders in the statement.
                    cmd.Parameters.AddWithValue("DATAERRO", dataErro);
                    cmd.Parameters.AddWithValue("IDEMPRESA", idEmpresa);
                    cmd.Parameters.AddWithValue("IDUSUARIO", idUsuario);
                    cmd.Parameters.AddWithValue("SIGLAMODULO", siglaModulo);
                    cmd.Parameters.AddWithValue("IDFUNCIONALIDADE", idFuncionalidade);
                    cmd.Parameters.AddWithValue("MODULO", modulo);
                    cmd.Parameters.AddWithValue("TELA", tela);
                    cmd.Parameters.AddWithValue("METODO", metodo);
                    cmd.Parameters.AddWithValue("DESCRICAO", descricao);
                    cmd.Parameters.AddWithValue("OBSERVACAO", observacao);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
