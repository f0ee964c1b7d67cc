/*
 * Runs the service against a local mail server or a closed port and checks how failures are
 * reported. A failing cycle closes its request in status 4 and puts the error message in the event
 * log, in LOGERRO, in DescErro and in a notice mail. A mail failure only adds a log entry. A stop
 * logs and sends one notice to support. Requests made after a failure are still processed and
 * closed, so the service keeps running.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>Errors and notices: event log, LOGERRO and mail.</summary>
    public class ErrosTests
    {
        [Fact]
        public void ErroNoCiclo_RegistraFechaASolicitacaoEEnviaAviso()
        {
            using (ServidorSmtp smtp = new ServidorSmtp())
            using (Servico servico = new Servico())
            {
                // Points mail at the test server; with enviaEmailCliente on, the error notice goes
                // to the client recipient, while the stop notice in Parar_LogaEEnviaAvisoDeParada,
                // made without that setting, goes to the support recipient.
                servico.Ajustar("emailPort", smtp.Porta.ToString());
                servico.Ajustar("enviaEmailCliente", "true");
                // Layout 3 fails inside GerarArquivoItgSolicitacaoDet3 with a null reference, and
                // that message is what the log, LOGERRO, DescErro and the mail all carry.
                servico.Solicitar(1, 3, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(4, servico.Situacao(1));
                Assert.Contains("Ocorreu um erro no serviço VTManager.Integrador Método GerarArquivoItgSolicitacaoDet3. Erro Original: Object reference", servico.Log());
                // Joins the LOGERRO columns with || so one comparison checks company 1, user 1,
                // module IT, screen and method together.
                Assert.Equal("1|1|IT|Integrador|Integrador|GerarArquivoItgSolicitacaoDet3", servico.Valor("integrador",
                    "SELECT IDEMPRESA || '|' || IDUSUARIO || '|' || SIGLAMODULO || '|' || MODULO || '|' || TELA || '|' || METODO FROM LOGERRO"));
                string descricao = (string)servico.Valor("integrador", "SELECT DESCRICAO FROM LOGERRO");
                Assert.StartsWith("Object reference", descricao);
                Assert.Equal(descricao, servico.DescErro(1));

                Servico.Esperar(() => smtp.Mensagens.Length == 1, "the error mail");
                string mensagem = smtp.Mensagens[0];
                Assert.Contains("RCPT TO:<cliente@localhost>", mensagem);
                Assert.Contains("Subject: Integrador - erro no processamento", mensagem);
                Assert.Contains("no método: GerarArquivoItgSolicitacaoDet3: Object reference", mensagem);

                // Layout 99 has no implementation, so this request is closed in 4 with "Layout
                // Selecionado não implementado!", the reason checked at the end.
                servico.Solicitar(2, 99, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                Assert.Equal(4, servico.Situacao(2));

                // A later cycle that fails before it takes a request leaves the closed ones alone.
                servico.Executar("integrador", "ALTER TABLE ITGPROCESSAMENTO RENAME TO ITGPROCESSAMENTO_FORA");
                // The second mail shows that the failing cycle has run, so the check of request 2
                // below comes after it.
                Servico.Esperar(() => smtp.Mensagens.Length > 1, "the second error mail");
                Assert.Equal("Layout Selecionado não implementado!", servico.DescErro(2));
            }
        }

        [Fact]
        public void SemServidorSmtp_FalhaDoEmailSoVaiParaOLog()
        {
            // Binding to port 0 lets the system pick a free port; stopping the listener at once
            // leaves nothing listening there, so each mail attempt fails.
            TcpListener fechado = new TcpListener(IPAddress.Loopback, 0);
            fechado.Start();
            int porta = ((IPEndPoint)fechado.LocalEndpoint).Port;
            fechado.Stop();
            using (Servico servico = new Servico())
            {
                servico.Ajustar("emailPort", porta.ToString());
                servico.Solicitar(1, 3, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(4, servico.Situacao(1));
                // The mail failure entry has no method name, and the request is still closed in 4
                // as in the test above.
                Servico.Esperar(() => servico.Log().Contains("Ocorreu um erro no serviço VTManager.Integrador Erro Original:"), "the mail failure entry");
                servico.Solicitar(2, 99, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                Assert.Equal(4, servico.Situacao(2));
            }
        }

        [Fact]
        public void Parar_LogaEEnviaAvisoDeParada()
        {
            using (ServidorSmtp smtp = new ServidorSmtp())
            using (Servico servico = new Servico())
            {
                servico.Ajustar("emailPort", smtp.Porta.ToString());
                servico.Iniciar();
                servico.Parar();

                Assert.Contains("O serviço VTManager.Integrador foi parado.", servico.Log());
                Assert.Contains("O serviço VTManager.Integrador enviou o Email para os destinatários.", servico.Log());
                // Single also proves that the stop sends exactly one mail.
                string mensagem = smtp.Mensagens.Single();
                Assert.Contains("RCPT TO:<suporte@localhost>", mensagem);
                Assert.Contains("Subject: Integrador - erro no processamento", mensagem);
                Assert.Contains("Erro Original: </strong>O serviço VTManager.Integrador foi parado.", mensagem);
            }
        }
    }
}
