/*
 * Tests the service process as a whole. Each test builds a fresh Servico, adjusts its config,
 * optionally queues requests and starts the service. It then checks the log entries, the final
 * situation and error text of requests, requests created by automatic generation, and the result
 * of running installutil on the copied executable.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>The service itself: start, request cycle, automatic requests and install.</summary>
    public class ServicoTests
    {
        [Fact]
        public void Iniciar_ArmaOTimerDoIntervaloELogaInicio()
        {
            using (Servico servico = new Servico())
            {
                // Layout 99 has no implementation, so the request must end in situation 4. This
                // also shows that a timer tick has run.
                servico.Solicitar(1, 99, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Contains("O serviço VTManager.Integrador foi iniciado.", servico.Log());
                Assert.Equal(4, servico.Situacao(1));
            }
        }

        [Fact]
        public void Iniciar_ComIntervaloInvalido_SoLogaOErro()
        {
            using (Servico servico = new Servico())
            {
                // A non-numeric interval still lets Iniciar return, because the error entry also
                // contains the service name it waits for.
                servico.Ajustar("intervaloExecucao", "sem-numero");
                servico.Iniciar();

                Assert.Contains("Ocorreu um erro no serviço VTManager.Integrador Erro Original:", servico.Log());
                Assert.DoesNotContain("foi iniciado", servico.Log());
            }
        }

        [Fact]
        public void Ciclo_LayoutDesconhecidoTerminaEm4EOProximoTickContinua()
        {
            using (Servico servico = new Servico())
            {
                servico.Solicitar(1, 99, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(4, servico.Situacao(1));
                Assert.Equal("Layout Selecionado não implementado!", servico.DescErro(1));
                // Being read back as a DateTime shows the situation date was written in a format
                // the SQLite provider parses as a date.
                Assert.IsType<DateTime>(servico.Valor("integrador", "SELECT DATASITUACAO FROM ITGSOLICITACAO WHERE IDSOLICITACAO = 1"));
                // Waiting for the end-of-tick entry before queuing request 2 shows that a later
                // tick still picks up new work.
                Servico.Esperar(() => servico.Log().Contains("O serviço VTManager.Integrador foi executado!"), "foi executado");

                servico.Solicitar(2, 99, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                Assert.Equal(4, servico.Situacao(2));
            }
        }

        [Fact]
        public void GeracaoAutomatica_CriaLayouts2E6ETrataNoMesmoCiclo()
        {
            using (Servico servico = new Servico())
            {
                servico.Ajustar("geracaoAutomaticaLayout2", "1");
                servico.Ajustar("geracaoAutomaticaLayout6", "1");
                // A 3000 ms interval leaves a gap between ticks, so the count below sees only what
                // the first tick created.
                servico.Ajustar("intervaloExecucao", "3000");
                servico.Iniciar();

                Assert.Equal(4, servico.Situacao(1));
                Assert.Equal(4, servico.Situacao(2));
                // Both were taken up by the tick that created them, before the next tick adds more.
                Assert.Equal(2L, servico.Valor("integrador", "SELECT COUNT(*) FROM ITGSOLICITACAO"));
                Func<int, string, object> campo = (id, coluna) => servico.Valor("integrador", "SELECT " + coluna + " FROM ITGSOLICITACAO WHERE IDSOLICITACAO = :p0", id);
                DateTime hoje = DateTime.Today;
                Assert.Equal(2L, campo(1, "IDLAYOUT"));
                // The automatic layout 2 request covers yesterday to today, while layout 6 below
                // covers today only.
                Assert.Equal<object>(hoje.AddDays(-1), campo(1, "DATAINICIAL"));
                Assert.Equal<object>(hoje, campo(1, "DATAFINAL"));
                Assert.Equal("Não há coletas realizadas para o período selecionado.", servico.DescErro(1));
                Assert.Equal(6L, campo(2, "IDLAYOUT"));
                Assert.Equal<object>(hoje, campo(2, "DATAINICIAL"));
                Assert.Equal<object>(hoje, campo(2, "DATAFINAL"));
                Assert.Contains("Object reference", servico.DescErro(2));
            }
        }

        [Fact]
        public void Instalar_InstallutilExecutaPI_Integrador()
        {
            using (Servico servico = new Servico())
            {
                // Runs installutil from a fixed mono path inside Pasta against the copied
                // executable. It expects exit code 0 and the installer's OnAfterInstall output.
                ProcessStartInfo inicio = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe Integrador.exe");
                inicio.WorkingDirectory = servico.Pasta;
                inicio.UseShellExecute = false;
                inicio.RedirectStandardOutput = true;
                using (Process processo = Process.Start(inicio))
                {
                    string saida = processo.StandardOutput.ReadToEnd();
                    processo.WaitForExit();
                    Assert.Equal(0, processo.ExitCode);
                    Assert.Contains("OnAfterInstall", saida);
                }

                // The installer class is also inspected directly, without running it, for its
                // account, service name and start mode.
                Installer[] instaladores = new Integrador_Maker.PI_Integrador().Installers.Cast<Installer>().ToArray();
                Assert.Equal(ServiceAccount.LocalSystem, instaladores.OfType<ServiceProcessInstaller>().Single().Account);
                ServiceInstaller servicoInstalado = instaladores.OfType<ServiceInstaller>().Single();
                Assert.Equal("VTManager.Integrador", servicoInstalado.ServiceName);
                Assert.Equal(ServiceStartMode.Automatic, servicoInstalado.StartType);
            }
        }
    }
}
