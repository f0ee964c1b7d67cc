/*
 * Checks layouts 3 to 6 end to end. Each case seeds five detail rows across two output files,
 * stored out of order. It then queues request 7 for that layout, starts the service and waits for
 * the request to end. Finally it checks the final situation, the request id copied into the detail
 * table, and each written file's lines in sequence order.
 */
using System.IO;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>Layouts 3 to 6: a detail row is stored and the prepared lines are written.</summary>
    public class Layouts3a6Tests
    {
        [Theory]
        [InlineData(3, "validadores_itel/7/CB13122601.REM", "validadores_itel/7/CB14122601.REM")]
        [InlineData(4, "validadores_prosoft/7/CB13122601.REM", "validadores_prosoft/7/CB14122601.REM")]
        [InlineData(5, "cobranca/7/CN121226_1.RET", "cobranca/7/CN121226_2.RET")]
        [InlineData(6, "sodexo/CB13122601.REM", "sodexo/CB14122601.REM")]
        public void Remessas_UmArquivoPorDiaOuRetornoComTodasAsLinhas(int layout, string primeiro, string segundo)
        {
            using (Servico servico = new Servico())
            {
                // For example, layout 5 reads its rows from ITGSOLICITACAODET5_CONSULTA.
                string tabela = "ITGSOLICITACAODET" + layout + "_CONSULTA";
                // Two files, lines stored out of order: the second day's (or return's) first.
                foreach (object[] linha in new[] { new object[] { 2, 2, "14", "b2" }, new object[] { 2, 1, "14", "b1" }, new object[] { 1, 2, "13", "a2" }, new object[] { 1, 1, "13", "a1" }, new object[] { 1, 3, "13", "a3" } })
                {
                    string data = "2026-12-" + linha[2] + " 00:00:00";
                    // Layout 5 takes an extra leading column, the return number in linha[0], which
                    // decides between files _1 and _2. The other layouts split by the day in the
                    // date, 13 or 14.
                    if (layout == 5) servico.Inserir("integrador", tabela, 7, linha[0], linha[1], data, linha[3]);
                    else servico.Inserir("integrador", tabela, 7, linha[1], data, linha[3]);
                }
                servico.Solicitar(7, layout, "2026-12-12 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(3, servico.Situacao(7));
                Assert.Equal(7L, servico.Valor("integrador", "SELECT IDSOLICITACAO FROM ITGSOLICITACAODET" + layout));
                string pasta = Path.Combine(servico.Pasta, "arquivos");
                // The rows were inserted as a2, a1, a3, so this order shows the lines are sorted
                // by the sequence column, not by insertion.
                Assert.Equal(new[] { "a1", "a2", "a3" }, File.ReadAllLines(Path.Combine(pasta, primeiro)));
                Assert.Equal(new[] { "b1", "b2" }, File.ReadAllLines(Path.Combine(pasta, segundo)));
            }
        }
    }
}
