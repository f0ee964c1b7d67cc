/*
 * Builds ticketing and ERP data through the Servico helper, asks for layout-1 requests and checks
 * the payments file, its copy in ITGSOLICITACAODET1 and the failure messages. Cadastrar registers
 * cashiers, products and bank settings; Vender and Recarregar add one sale or recharge each under
 * a new transaction number. A request ends in 3 when done and in 4 when it fails, with the reason
 * read through DescErro. The last test builds one line directly with Estrutura_ItgSolicitacaoDet1
 * to pin each field's width and padding.
 */
using System;
using System.IO;
using System.Linq;
using Integrador_Maker.Classes.Estrutura;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>Layout 1, payments: ticketing sales of the period become bank entry lines.</summary>
    public class Layout1Tests
    {
        /// <summary>
        /// Cashier 10 (POS, IDINTEGRACAO 40) and providers 20, 21 and 22 (22 listed with 20's
        /// IDINTEGRACAO), products 100, 102 and recharge app 7, and the ERP settings they need.
        /// </summary>
        private static void Cadastrar(Servico servico)
        {
            // Cashier 10 uses account 12345-6, which BCOCONTA holds for bank 341 and agency 1234;
            // cashier 12 names account 999, which is not there and gives the invalid-configuration
            // message.
            servico.Inserir("integrador", "ITGCAIXA", 10, "Caixa Loja", 40, 0, 1, "1", "1", "341", "1234", "12345-6", "10");
            servico.Inserir("integrador", "ITGCAIXA", 12, "Caixa Sem Conta", 42, 0, 1, "1", "1", "341", "1234", "999", "10");
            servico.Inserir("integrador", "ITGCAIXA", 20, "Recarga Online", 20, 1, 1, "1", "1", "341", "1234", "12345-6", "10");
            servico.Inserir("integrador", "ITGCAIXA", 21, "Recarga App", 21, 1, 1, "1", "1", "341", "1234", "12345-6", "10");
            servico.Inserir("integrador", "ITGCAIXA", 22, "Recarga Online 2", 20, 1, 1, "1", "1", "341", "1234", "12345-6", "10");
            servico.Inserir("integrador", "ITGPRODUTO", 100, null, "Vale Transporte", "5");
            servico.Inserir("integrador", "ITGPRODUTO", 102, null, "Passe Escolar", "5");
            // Product 200 ties recharge application 7 to history 6, the debit history with DSP1,
            // while products 100 and 102 use credit history 5 with REC1.
            servico.Inserir("integrador", "ITGPRODUTO", 200, 7, "Recarga VT", "6");
            servico.Inserir("globus", "BCOCONTA", 341, 1234, "12345-6", "Conta Loja");
            servico.Inserir("globus", "BCOHISTO", 1, 1, 5, "C", null, "REC1");
            servico.Inserir("globus", "BCOHISTO", 1, 1, 6, "D", "DSP1", null);
            servico.Inserir("globus", "CTBPARAM", 1, 1, 3);
            servico.Inserir("globus", "BCOHISTO_CONTACTB", 1, 1, 5, 3, "1.1.1");
            servico.Inserir("globus", "BCOHISTO_CONTACTB", 1, 1, 6, 3, "1.1.2");
            // Location 2 holds only cashier 13, the one the excluded-locations test leaves out.
            foreach (int local in new[] { 1, 2 }) servico.Inserir("prodata", "POS_LOCATIONS", local);
            servico.Inserir("prodata", "POS_DEVICE", 10, "Caixa Loja", 1);
            servico.Inserir("prodata", "POS_DEVICE", 11, "Caixa Novo", 1);
            servico.Inserir("prodata", "POS_DEVICE", 12, "Caixa Sem Conta", 1);
            servico.Inserir("prodata", "POS_DEVICE", 13, "Caixa Excluido", 2);
            servico.Inserir("prodata", "POS_PRODUCTS", 100, "Vale Transporte");
            // Product 101 is listed here but not in ITGPRODUTO, which makes it the unregistered
            // product of the validation tests.
            servico.Inserir("prodata", "POS_PRODUCTS", 101, "Produto Novo");
            servico.Inserir("prodata", "POS_PRODUCTS", 102, "Passe Escolar");
            servico.Inserir("prodata", "PROVIDERS", 20, "Recarga Online");
            servico.Inserir("prodata", "PROVIDERS", 21, "Recarga App");
            servico.Inserir("prodata", "APPLICATIONS", 7, "Recarga VT");
        }

        /// <summary>
        /// Shared by Vender and Recarregar so that the master and detail rows of one call carry the
        /// same number and no two calls share one.
        /// </summary>
        private static int transacao;

        private static void Vender(Servico servico, int caixa, int produto, decimal valor, string data)
        {
            int numero = ++transacao;
            servico.Inserir("prodata", "POS_TRANMT", numero, caixa, data, "Z");
            servico.Inserir("prodata", "POS_TRANDT", numero, caixa, produto, valor, "A");
        }

        private static void Recarregar(Servico servico, int provedor, decimal valor, string data)
        {
            int numero = ++transacao;
            servico.Inserir("prodata", "RECHARGEORDERMT", numero, provedor, 1, data, "A", "Q");
            servico.Inserir("prodata", "RECHARGEORDERDT", numero, provedor, 1, 7, valor);
        }

        [Fact]
        public void Pagamentos_GeraArquivoELancamentos()
        {
            using (Servico servico = new Servico())
            {
                Cadastrar(servico);
                servico.Inserir("prodata", "POS_SESSION", 10, "2026-12-13 08:00:00", "2026-12-13 18:00:00");
                Vender(servico, 10, 100, 25.5m, "2026-12-13 10:00:00");
                Vender(servico, 10, 100, 4.5m, "2026-12-13 11:00:00");
                Recarregar(servico, 20, 50m, "2026-12-13 12:00:00");
                Vender(servico, 10, 100, 10m, "2026-12-14 09:00:00");
                Vender(servico, 10, 102, 3m, "2026-12-14 09:30:00");
                Vender(servico, 10, 101, 0m, "2026-12-14 09:40:00");
                Recarregar(servico, 21, 20m, "2026-12-14 12:00:00");
                // Both days of the period count: the sales of the second day also appear in the
                // file.
                servico.Solicitar(1, 1, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                servico.Iniciar();

                Assert.Equal(3, servico.Situacao(1));
                string[] linhas = File.ReadAllLines(Path.Combine(servico.Pasta, "arquivos", "pagamentos", "1", "001-20261213-20261214.txt"));
                // Traced: bank 341, agency 1234 padded to 01234, account padded to 15,
                // IDINTEGRACAO 40 with sequence 1, history 5 as 005, cashier name padded to 100,
                // 25.5 + 4.5 summed to 30, and REC1 in the thirteenth field.
                Assert.Equal("341,01234,12345-6        ,13/12/2026,      40/1,13/12/2026,005," + "Caixa Loja".PadRight(100) + ",          30,S,S,     , REC1,00010", linhas[0]);
                // Lines follow day and source: on the first day cashier 40 then provider 20, on
                // the second products 102 and 100 as 40/1 and 40/2, so the sequence restarts each
                // day, then provider 21; the zero sale of unregistered product 101 gives no line
                // and does not fail the request.
                Assert.Equal(new[] { "40/1", "20/1", "40/1", "40/2", "21/1" }, linhas.Select(l => l.Split(',')[4].Trim()));
                Assert.Equal(new[] { "30", "50", "3", "10", "20" }, linhas.Select(l => l.Split(',')[8].Trim()));
                // The recharge line is a debit: DSP1 sits in the twelfth field and the thirteenth
                // is blank, the reverse of the sale lines.
                Assert.Equal(" DSP1,     ", string.Join(",", linhas[1].Split(',').Skip(11).Take(2)));
                for (int i = 0; i < linhas.Length; i++)
                    Assert.Equal(linhas[i], servico.Valor("integrador", "SELECT LINHA FROM ITGSOLICITACAODET1 WHERE IDSOLICITACAO = 1 AND NUMEROLINHA = :p0", i + 1));
                Assert.Equal(5L, servico.Valor("integrador", "SELECT COUNT(*) FROM ITGSOLICITACAODET1"));

                // Lines the database refuses end the request in 4 with the reason, not as done.
                servico.Executar("integrador", "CREATE TRIGGER RECUSA BEFORE INSERT ON ITGSOLICITACAODET1 BEGIN SELECT RAISE(ABORT, 'DET1 recusado'); END");
                servico.Solicitar(2, 1, "2026-12-13 00:00:00", "2026-12-14 00:00:00");
                Assert.Equal(4, servico.Situacao(2));
                Assert.Contains("DET1 recusado", servico.DescErro(2));
            }
        }

        [Fact]
        public void Pagamentos_ValidacoesDaoMensagemSemArquivo()
        {
            using (Servico servico = new Servico())
            {
                Cadastrar(servico);
                // A null closing time leaves the session open; only the request for the day it
                // opened reports it.
                servico.Inserir("prodata", "POS_SESSION", 10, "2026-11-02 08:00:00", null);
                Vender(servico, 10, 100, 5m, "2026-11-02 10:00:00");
                Vender(servico, 10, 101, 5m, "2026-11-03 10:00:00");
                Vender(servico, 11, 100, 5m, "2026-11-04 10:00:00");
                Vender(servico, 12, 100, 5m, "2026-11-05 10:00:00");
                // Start and end are the same day, so each of requests 2 to 6 covers one day and
                // meets one problem: open session, unregistered product, unregistered cashier,
                // account missing from BCOCONTA, no sales.
                for (int dia = 2; dia <= 6; dia++) servico.Solicitar(dia, 1, "2026-11-0" + dia + " 00:00:00", "2026-11-0" + dia + " 00:00:00");
                servico.Iniciar();

                for (int dia = 2; dia <= 6; dia++) Assert.Equal(4, servico.Situacao(dia));
                Assert.Equal("<br> - O caixa Caixa Loja aberto no dia 02/11/2026 não foi fechado;", servico.DescErro(2));
                Assert.Equal(" - O produto Produto Novo tem movimentações financeiras e não esta cadastrado no módulo integrador;", servico.DescErro(3));
                Assert.Equal(" - O caixa Caixa Novo tem movimentações financeiras e não esta cadastrado no módulo integrador;", servico.DescErro(4));
                Assert.Equal(" - Os parametros de configuração do caixa Caixa Sem Conta não corresponde a uma configuração válida no sistema Globus;", servico.DescErro(5));
                Assert.Equal("Não há movimentações de venda no período solicitado!", servico.DescErro(6));
                // None of the failed requests creates the payments folder.
                Assert.False(Directory.Exists(Path.Combine(servico.Pasta, "arquivos", "pagamentos")));
            }
        }

        [Fact]
        public void Pagamentos_ListaDeLocaisExcluidos()
        {
            using (Servico servico = new Servico())
            {
                Cadastrar(servico);
                // The value " '2' " names location 2 as excluded, written quoted and with spaces.
                servico.Inserir("integrador", "PARAMETRO", 1, 1, 1, null, "LISTACODLOCITGLAYOUT1DESC", " '2' ", null);
                servico.Inserir("prodata", "POS_SESSION", 13, "2026-11-10 08:00:00", null);
                // Cashier 13 is neither in ITGCAIXA nor closed, yet the request ends in 3, so its
                // excluded location keeps those checks from failing it.
                Vender(servico, 13, 100, 7m, "2026-11-10 10:00:00");
                Vender(servico, 10, 100, 5m, "2026-11-10 10:00:00");
                servico.Solicitar(1, 1, "2026-11-10 00:00:00", "2026-11-10 00:00:00");
                servico.Iniciar();

                Assert.Equal(3, servico.Situacao(1));
                Assert.Equal(1L, servico.Valor("integrador", "SELECT COUNT(*) FROM ITGSOLICITACAODET1 WHERE IDCAIXA = 10"));
                Assert.Equal(1L, servico.Valor("integrador", "SELECT COUNT(*) FROM ITGSOLICITACAODET1"));

                // With "2,x" the same request fails with the list error instead.
                servico.Executar("integrador", "UPDATE PARAMETRO SET VALORPARAMETRO = :p0", "2,x");
                servico.Solicitar(2, 1, "2026-11-10 00:00:00", "2026-11-10 00:00:00");
                Assert.Equal(4, servico.Situacao(2));
                Assert.StartsWith("Lista de códigos inválida.", servico.DescErro(2));
            }
        }

        [Fact]
        public void EstruturaDet1_LarguraPreenchimentoEDelimitador()
        {
            Estrutura_ItgSolicitacaoDet1 estrutura = new Estrutura_ItgSolicitacaoDet1();
            // Arguments in file order: bank 1, agency 23, account, date, document, date, history
            // 7, text, value 12.5, two flags, D1, an empty field, 8 and the delimiter ";".
            estrutura.LoadStruct(1, 23, "4567", new DateTime(2026, 3, 5), "12/3", new DateTime(2026, 3, 6), 7, "Hist", 12.5m, "S", "N", "D1", "", 8, ";");

            // Numbers are zero-padded (001, 00023, 007, 00008), account and text padded on the
            // right, document, value and the two history fields on the left; 12.5 keeps its point
            // and only the needed decimals.
            Assert.Equal("001;00023;4567           ;05/03/2026;      12/3;06/03/2026;007;" + "Hist".PadRight(100) + ";        12.5;S;N;   D1;     ;00008", estrutura.linha);
        }
    }
}
