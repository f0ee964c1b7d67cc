/*
 * Builds collects in the ticketing schema, runs layout-2 requests and checks the fixed-width file
 * written for each collect, its copy in the external folder, its row in ITGSOLICITACAODET2 and the
 * COL_IMP mark on the collect. Coletar adds one collect with one service; the tests add fare rows
 * or more collects around it. The last test calls the Estrutura_ItgSolicitacaoDet2 builders
 * directly, so each record's field widths can be read from its arguments.
 */
using System;
using System.IO;
using System.Linq;
using Integrador_Maker.Classes.Estrutura;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>Layout 2, collections: one file per collect of the period.</summary>
    public class Layout2Tests
    {
        /// <summary>A collect registered on 2026-12-14 with one service of one fare row.</summary>
        private static void Coletar(Servico servico, int empresa, int departamento, int caixa, int coleta)
        {
            servico.Inserir("prodata", "CASHDESKS", empresa, departamento, caixa);
            servico.Inserir("prodata", "CASHSESSIONS", empresa, departamento, caixa, 4);
            // The collect time and MATRICULA 123 go into the file name checked in the first test.
            servico.Inserir("prodata", "COLLECTS", empresa, departamento, caixa, 4, coleta, "2026-12-14 07:30:15", 123, 1, 3, 4567, 2, null);
            servico.Inserir("prodata", "COLLECTTRANMT", empresa, departamento, caixa, 4, coleta, 1, 501, 12, "2026-12-14 05:00:00", "2026-12-14 07:00:00", 1, 12.34m, 56.78m);
            servico.Inserir("prodata", "COLLECTTRANDT", empresa, departamento, caixa, 4, coleta, 1, 1, 4.25m, 10);
        }

        [Fact]
        public void Coletas_GeraArquivoPorColetaEMarcaImportada()
        {
            using (Servico servico = new Servico())
            {
                // A relative folder; the copy is expected under the service folder in "externo".
                servico.Ajustar("caminhoArquivoItgSolicitacaoDet2_Externo", "externo");
                Coletar(servico, 1, 2, 3, 5);
                servico.Inserir("prodata", "COLLECTTRANDT", 1, 2, 3, 4, 5, 1, 1, 4.25m, 5);
                servico.Inserir("prodata", "COLLECTTRANDT", 1, 2, 3, 4, 5, 1, 5, 0m, 3);
                servico.Inserir("prodata", "COLLECTTRANDT", 1, 2, 3, 4, 5, 1, 22, 4.25m, 99);
                servico.Inserir("prodata", "COLLECTTRANDT", 1, 2, 3, 4, 5, 1, 28, 0m, 7);
                servico.Inserir("prodata", "COLLECTTRANMT", 1, 2, 3, 4, 5, 2, 501, 13, "2026-12-14 07:10:00", "2026-12-14 07:25:00", 2, 0m, 5m);
                servico.Inserir("prodata", "COLLECTTRANDT", 1, 2, 3, 4, 5, 2, 28, 4.25m, 2);
                servico.Solicitar(1, 2, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(3, servico.Situacao(1));
                // MATRICULA 123 and collect number 5 padded to ten digits, around the collect time
                // written as yyyyMMddHHmmss.
                string nome = "0000000123_20261214073015_0000000005.txt";
                string arquivo = Path.Combine(servico.Pasta, "arquivos", "coletas", "00000001", nome);
                // All-zero signature, ending every record: one digit, four digits and two digits,
                // as the LoadStructAssinatura test shows with 3, "12" and "9".
                string assinatura = "0" + "0000" + "00";
                // Service 1 sums the two fare-1 rows, 10 and 5, into 00015, keeps the zero-value
                // fare 5 row and leaves out fare 22 and its zero-value fare 28 row; 12.34 and
                // 56.78 are written in cents as 0000001234 and 0000005678, dates as ddMMyyyy,
                // times as HHmmss.
                Assert.Equal(new[]
                {
                    "01" + "01" + "00000000001" + "000000000000000" + "00001" + "0000000000" + "02" + "0000000123" + "02" + assinatura,
                    "02" + "01" + "01" + "00000501" + "00012" + "14122026" + "14122026" + "050000" + "070000" + "1" + "0000001234" + "0000005678" + "05;" +
                        "426" + "0425" + "00015;" + "005" + "0000" + "00003;" + assinatura,
                    "02" + "01" + "02" + "00000501" + "00013" + "14122026" + "14122026" + "071000" + "072500" + "2" + "0000000000" + "0000000500" + "01;" +
                        "453" + "0425" + "00002;" + assinatura,
                    "99" + "01" + assinatura
                }, File.ReadAllLines(arquivo));
                Assert.Equal(File.ReadAllText(arquivo), File.ReadAllText(Path.Combine(servico.Pasta, "externo", nome)));
                // QTDESERVICO = 2 matches the two services of collect 5, and ARQUIVO holds the
                // full path of the file.
                Assert.Equal(arquivo, servico.Valor("integrador", "SELECT ARQUIVO FROM ITGSOLICITACAODET2 WHERE IDSOLICITACAO = 1 AND NUMEROCOLETA = 5 AND IDCAIXACOL = 3 AND CODSESSAO = 4 AND MATRICULA = 123 AND QTDESERVICO = 2"));
                // COL_IMP 1 marks the collect as imported.
                Assert.Equal(1L, servico.Valor("prodata", "SELECT COL_IMP FROM COLLECTS"));

                // Once the only collect is marked, the same period yields no collects.
                servico.Solicitar(2, 2, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                Assert.Equal(4, servico.Situacao(2));
                Assert.Equal("Não há coletas realizadas para o período selecionado.", servico.DescErro(2));
            }
        }

        [Fact]
        public void Coletas_ParametroRestringeEmpresaDepartamentoECaixa()
        {
            using (Servico servico = new Servico())
            {
                // Collects 6, 7 and 8 each differ from collect 5 in one key: cash desk 9,
                // department 7, company 8.
                Coletar(servico, 1, 2, 3, 5);
                Coletar(servico, 1, 2, 9, 6);
                Coletar(servico, 1, 7, 3, 7);
                Coletar(servico, 8, 2, 3, 8);
                // The last argument is a parameter string; the first request keeps only company 1,
                // department 2 and cash desk 3, the second only company 8.
                servico.Solicitar(1, 2, "2026-12-14 00:00:00", "2026-12-14 00:00:00", "@IDEMPRESA=1;@IDDEPARTAMENTO=2;@IDCAIXACOLETA=3");
                servico.Solicitar(2, 2, "2026-12-14 00:00:00", "2026-12-14 00:00:00", "@IDEMPRESA=8");
                servico.Iniciar();

                Assert.Equal(3, servico.Situacao(1));
                Assert.Equal(3, servico.Situacao(2));
                Func<int, object> coletas = id => servico.Valor("integrador", "SELECT GROUP_CONCAT(NUMEROCOLETA) FROM ITGSOLICITACAODET2 WHERE IDSOLICITACAO = :p0", id);
                Assert.Equal("5", coletas(1));
                Assert.Equal("8", coletas(2));
                // Collects 6 and 7 match neither filter and stay unmarked; the inner ORDER BY
                // fixes the GROUP_CONCAT order.
                Assert.Equal("6,7", servico.Valor("prodata", "SELECT GROUP_CONCAT(COL_ID) FROM (SELECT COL_ID FROM COLLECTS WHERE COL_IMP IS NULL ORDER BY COL_ID)"));
            }
        }

        [Fact]
        public void EstruturaDet2_Registros()
        {
            Estrutura_ItgSolicitacaoDet2 estrutura = new Estrutura_ItgSolicitacaoDet2();
            estrutura.LoadStructAssinatura(3, "12", "9");
            // 3 as one digit, "12" as 0012, "9" as 09.
            Assert.Equal("3001209", estrutura.assinatura);

            // Widths by argument: 2, 2, 11, 15, 5, 10, 2, 10 and 2 digits, each zero-padded, then
            // the signature.
            estrutura.LoadStructCabecalho(1, 2, "7", 0, 15, 0, 3, 98765, 4);
            Assert.Equal("01" + "02" + "00000000007" + "000000000000000" + "00015" + "0000000000" + "03" + "0000098765" + "04" + "3001209", estrutura.cabecalho);

            estrutura.LoadStructLinhaItem(5, 2.5m, 7);
            // Code to 3 digits, 2.5 in cents to 4 digits, quantity to 5, closed by ";".
            Assert.Equal("005" + "0250" + "00007;", estrutura.linhaItem);

            // Values 1.5 and 0.05 become 0000000150 and 0000000005; the item text follows the
            // "09;" field and the signature comes last.
            estrutura.LoadStructLinha(2, 2, 3, 42, 7, new DateTime(2026, 3, 5, 6, 7, 8), new DateTime(2026, 3, 6, 9, 10, 11), 2, 1.5m, 0.05m, 9, estrutura.linhaItem + estrutura.linhaItem);
            Assert.Equal("02" + "02" + "03" + "00000042" + "00007" + "05032026" + "06032026" + "060708" + "091011" + "2" + "0000000150" + "0000000005" + "09;" +
                "005" + "0250" + "00007;" + "005" + "0250" + "00007;" + "3001209", estrutura.linha);

            // 99 and 2 as two digits each, then the signature.
            estrutura.LoadStructRodape(99, 2);
            Assert.Equal("9902" + "3001209", estrutura.rodape);
        }
    }
}
