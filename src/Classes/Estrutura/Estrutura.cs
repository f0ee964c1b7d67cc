/*
 * Turns lists of records into the text of an output file. Two structs hold field values set
 * through their Load methods and render them as fixed-width strings each time a read-only property
 * is read. The Estrutura class joins a list of such records into one text, one record per line.
 * Det1 records become one delimited line. Each Det2 record carries a record-type number that picks
 * header (1), detail (2) or footer (99) output, each ending with the same signature block, and any
 * other type is skipped.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace Integrador_Maker.Classes.Estrutura
{
    public class Estrutura
    {
        /// <summary>
        /// Appends each record's linha in list order with AppendLine, so every line, the last one
        /// included, ends with Environment.NewLine. An empty list gives an empty string, and a null
        /// list fails inside the try.
        /// </summary>
        public string GetConteudoArquivoItgSolicitacaoDet1(List<Estrutura_ItgSolicitacaoDet1> listaLinha)
        {
            try
            {
                StringBuilder conteudoArquivo = new StringBuilder();

                foreach (Estrutura_ItgSolicitacaoDet1 item in listaLinha)
                {
                    conteudoArquivo.AppendLine(item.linha);
                }

                return conteudoArquivo.ToString();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that keeps only the message, not the original
                // exception type or stack trace, so catch Exception here.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same joining as the Det1 method, but the output chosen per record depends on
        /// its record type, so records must be loaded with the Load method that matches the type
        /// they carry.
        /// </summary>
        public string GetConteudoArquivoItgSolicitacaoDet2(List<Estrutura_ItgSolicitacaoDet2> listaLinha)
        {
            try
            {
                StringBuilder conteudoArquivo = new StringBuilder();

                foreach (Estrutura_ItgSolicitacaoDet2 item in listaLinha)
                {
                    // For example, a record filled with LoadStructRodape(99, 1) writes its rodape.
                    // A record of type 3 writes nothing, and linhaItem is never written by this
                    // method for any type.
                    if (item._01TipoRegistro.Equals(1))
                        conteudoArquivo.AppendLine(item.cabecalho);
                    else if(item._01TipoRegistro.Equals(2))
                        conteudoArquivo.AppendLine(item.linha);
                    else if (item._01TipoRegistro.Equals(99))
                        conteudoArquivo.AppendLine(item.rodape);
                }

                return conteudoArquivo.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }

    /// <summary>
    /// This is a value type, so a list holds copies: fill a local variable with LoadStruct and then
    /// add it, because changes made to a copy do not reach the element in the list.
    /// </summary>
    public struct Estrutura_ItgSolicitacaoDet1
    {
        public int _01CodBanco { get; set; }
        public int _02CodAgencia { get; set; }
        public string _03Conta { get; set; }
        public DateTime _04Data { get; set; }
        public string _05Documento { get; set; }
        public DateTime _06DataEfetiva { get; set; }
        public int _07CodHistorico { get; set; }
        public string _08HistComplementar { get; set; }
        public decimal _09Valor { get; set; }
        public string _10Confirmado { get; set; }
        public string _11Conciliado { get; set; }
        public string _12CodTpDespesa { get; set; }
        public string _13CodTpReceita { get; set; }
        public int _14CCustoFinanceiro { get; set; }

        /// <summary>
        /// Goes between each pair of fields but not after the last one. A null or empty delimiter
        /// runs the fields together, since Append of null adds nothing.
        /// </summary>
        public string _delimitador { get; set; }

        /// <summary>
        /// The line is rebuilt from the current field values on every read.
        /// </summary>
        public string linha
        {
            get { return WriteLine(); }
        }

        /// <summary>
        /// Sets every field in one call without checking any value. The string fields stay null
        /// until this runs, and WriteLine calls ToString on most of them, so reading linha first
        /// throws.
        /// </summary>
        public void LoadStruct(int codBanco, int codAgencia, string conta, DateTime data, string documento, DateTime dataEfetiva, int codHistorico, string histComplementar, decimal valor, string confirmado, string conciliado, string codTpDespesa, string codTpReceita, int centroCustoFinanceiro, string delimitador)
        {
            _01CodBanco = codBanco;
            _02CodAgencia = codAgencia;
            _03Conta = conta;
            _04Data = data;
            _05Documento = documento;
            _06DataEfetiva = dataEfetiva;
            _07CodHistorico = codHistorico;
            _08HistComplementar = histComplementar;
            _09Valor = valor;
            _10Confirmado = confirmado;
            _11Conciliado = conciliado;
            _12CodTpDespesa = codTpDespesa;
            _13CodTpReceita = codTpReceita;
            _14CCustoFinanceiro = centroCustoFinanceiro;
            _delimitador = delimitador;
        }

        /// <summary>
        /// PadLeft and PadRight set minimum widths and never cut longer values, so an oversized
        /// value widens its field and shifts all later fields. For example, bank 1 becomes "001"
        /// and agency 42 becomes "00042".
        /// </summary>
        private string WriteLine()
        {
            try
            {
                StringBuilder registro = new StringBuilder();
                registro.Append(_01CodBanco.ToString().PadLeft(3, '0'));
                registro.Append(_delimitador);
                registro.Append(_02CodAgencia.ToString().PadLeft(5, '0'));
                registro.Append(_delimitador);
                registro.Append(_03Conta.ToString().PadRight(15, ' '));
                registro.Append(_delimitador);
                // In a custom format the "/" is replaced by the current culture's date separator,
                // so the output can change with the machine's culture settings.
                registro.Append(_04Data.ToString("dd/MM/yyyy"));
                registro.Append(_delimitador);
                registro.Append(_05Documento.ToString().PadLeft(10, ' '));
                registro.Append(_delimitador);
                registro.Append(_06DataEfetiva.ToString("dd/MM/yyyy"));
                registro.Append(_delimitador);
                registro.Append(_07CodHistorico.ToString().PadLeft(3, '0'));
                registro.Append(_delimitador);
                registro.Append(_08HistComplementar.ToString().PadRight(100, ' '));
                registro.Append(_delimitador);
                // decimal.ToString uses the current culture and keeps the value's scale, so 12.50m
                // becomes "12.50" or "12,50" and is left-padded with spaces to 12 characters.
                registro.Append(_09Valor.ToString().PadLeft(12, ' '));
                registro.Append(_delimitador);
                // These two fields are appended exactly as given, with no padding and no ToString
                // call, so a null value adds nothing here.
                registro.Append(_10Confirmado);
                registro.Append(_delimitador);
                registro.Append(_11Conciliado);
                registro.Append(_delimitador);
                registro.Append(_12CodTpDespesa.ToString().PadLeft(5, ' '));
                registro.Append(_delimitador);
                registro.Append(_13CodTpReceita.ToString().PadLeft(5, ' '));
                registro.Append(_delimitador);
                // This is the last field, so no delimiter follows it.
                registro.Append(_14CCustoFinanceiro.ToString().PadLeft(5, '0'));

                return registro.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }

    /// <summary>
    /// One struct type holds the fields for all four kinds of record. Each Load method fills only
    /// its own subset of fields, and the others keep their default values, such as zero, MinValue
    /// or null.
    /// </summary>
    public struct Estrutura_ItgSolicitacaoDet2
    {
        /// <summary>
        /// This field is public because the Estrutura class reads it to choose the output. The
        /// header, detail and footer Load methods set it.
        /// </summary>
        public decimal _01TipoRegistro { get; set; }
        private decimal _02VersaoRegistro{ get; set; }
        private string _03VersaoColetor{ get; set; }
        private decimal _04NumeroInterno{ get; set; }
        private decimal _05Empresa{ get; set; }
        private decimal _06NumeroOperador{ get; set; }
        private decimal _07FuncaoOperador{ get; set; }
        private decimal _08MatriculaOperador{ get; set; }
        private decimal _09QuantidadeServico{ get; set; }
        private decimal _10StatusSetor{ get; set; }
        private string _11Assinatura{ get; set; }
        private string _12RecordSeparator { get; set; }
        private decimal _15NumeroServico{ get; set; }
        private decimal _16NumeroCarro{ get; set; }
        private decimal _17NumeroLinha{ get; set; }
        private DateTime _18DataInicioServico{ get; set; }
        private DateTime _19DataFinalServico{ get; set; }
        private DateTime _20HoraInicioServico{ get; set; }
        private DateTime _21HoraFinalServico{ get; set; }
        private decimal _22Turno{ get; set; }
        private decimal _23ValorBotoeira{ get; set; }
        private decimal _24ValorDinheiro{ get; set; }
        private decimal _25QuantidadeAplicacao{ get; set; }
        private string _26Itens{ get; set; }
        private decimal _27ContadorStatistico{ get; set; }
        private decimal _28ValorUnitario{ get; set; }
        private decimal _29QuantidadePassagem { get; set; }
        private string _30Separador { get; set; }

        //**cabecalho**
        public string cabecalho 
        {
            // The header is followed directly by the signature block, so LoadStructAssinatura must
            // also have run, or reading this property throws on the null signature strings.
            get { return WriteLineCabecalho() + WriteLineAssinatura(); }
        }

        /// <summary>
        /// The int record type is widened to the decimal field, so 1 renders as "1" with no
        /// fractional digits.
        /// </summary>
        public void LoadStructCabecalho(Int32 TipoRegistro, decimal VersaoRegistro, string VersaoColetor, decimal NumeroInterno, decimal Empresa, decimal NumeroOperador, decimal FuncaoOperador, decimal MatriculaOperador, decimal QuantidadeServico)
        {
            _01TipoRegistro = TipoRegistro;
            _02VersaoRegistro = VersaoRegistro;
            _03VersaoColetor = VersaoColetor;
            _04NumeroInterno = NumeroInterno;
            _05Empresa = Empresa;
            _06NumeroOperador = NumeroOperador;
            _07FuncaoOperador = FuncaoOperador;
            _08MatriculaOperador = MatriculaOperador;
            _09QuantidadeServico = QuantidadeServico;
        }

        /// <summary>
        /// When every value fits, the widths add up to 2+2+11+15+5+10+2+10+2 = 59 characters.
        /// Decimals keep their scale: Empresa 5.0m gives "005.0", not "00005".
        /// </summary>
        private string WriteLineCabecalho()
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(_01TipoRegistro.ToString().PadLeft(2, '0'));
            registro.Append(_02VersaoRegistro.ToString().PadLeft(2, '0'));
            registro.Append(_03VersaoColetor.ToString().PadLeft(11, '0'));
            registro.Append(_04NumeroInterno.ToString().PadLeft(15, '0'));
            registro.Append(_05Empresa.ToString().PadLeft(5, '0'));
            registro.Append(_06NumeroOperador.ToString().PadLeft(10, '0'));
            registro.Append(_07FuncaoOperador.ToString().PadLeft(2, '0'));
            registro.Append(_08MatriculaOperador.ToString().PadLeft(10, '0'));
            registro.Append(_09QuantidadeServico.ToString().PadLeft(2, '0'));

            return registro.ToString();
        }

        //**assinatura **
        public string assinatura
        {
            // Gives the signature block alone. The cabecalho, linha and rodape properties append
            // the same block after their own fields.
            get { return WriteLineAssinatura(); }
        }

        public void LoadStructAssinatura(decimal StatusSetor, string Assinatura, string RecordSeparator)
        {
            _10StatusSetor = StatusSetor;
            _11Assinatura = Assinatura;
            _12RecordSeparator = RecordSeparator;
        }

        /// <summary>
        /// Gives 1+4+2 = 7 characters when the values fit. For example, status 0, signature "12"
        /// and separator "1" give "0001201".
        /// </summary>
        private string WriteLineAssinatura()
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(_10StatusSetor.ToString().PadLeft(1, '0'));
            registro.Append(_11Assinatura.ToString().PadLeft(4, '0'));
            registro.Append(_12RecordSeparator.ToString().PadLeft(2, '0'));

            return registro.ToString();
        }

        //**linha**
        public string linha
        {
            // The signature block comes after the item text, so it closes the detail line.
            get { return WriteLineLinha() + WriteLineAssinatura(); }
        }

        /// <summary>
        /// Each DateTime argument fills both a date field and a time field, so the start date and
        /// start time come from the same value, and the end values do too.
        /// </summary>
        public void LoadStructLinha(Int32 TipoRegistro, decimal VersaoRegistro, decimal NumeroServico, decimal NumeroCarro, decimal NumeroLinha, DateTime DataHoraInicioServico, DateTime DataHoraFinalServico, decimal Turno, decimal ValorBotoeira, decimal ValorDinheiro, decimal QuantidadeAplicacao, string itens)
        {
            _01TipoRegistro = TipoRegistro;
            _02VersaoRegistro = VersaoRegistro;
            _15NumeroServico = NumeroServico;
            _16NumeroCarro = NumeroCarro;
            _17NumeroLinha = NumeroLinha;
            _18DataInicioServico = DataHoraInicioServico;
            _19DataFinalServico = DataHoraFinalServico;
            _20HoraInicioServico = DataHoraInicioServico;
            _21HoraFinalServico = DataHoraFinalServico;
            _22Turno = Turno;
            _23ValorBotoeira = ValorBotoeira;
            _24ValorDinheiro = ValorDinheiro;
            _25QuantidadeAplicacao = QuantidadeAplicacao;
            _26Itens = itens;
        }

        /// <summary>
        /// Money values are written in hundredths: ValorBotoeira 12.34 becomes 1234 and then
        /// "0000001234". Convert.ToInt32 rounds a half to the even neighbour and throws
        /// OverflowException for amounts above int.MaxValue / 100.
        /// </summary>
        private string WriteLineLinha()
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(_01TipoRegistro.ToString().PadLeft(2, '0'));
            registro.Append(_02VersaoRegistro.ToString().PadLeft(2, '0'));
            registro.Append(_15NumeroServico.ToString().PadLeft(2, '0'));
            registro.Append(_16NumeroCarro.ToString().PadLeft(8, '0'));
            registro.Append(_17NumeroLinha.ToString().PadLeft(5, '0'));
            // These formats have no separators, so 5 March 2024 14:07:09 is written as "05032024"
            // and then "140709".
            registro.Append(_18DataInicioServico.ToString("ddMMyyyy"));
            registro.Append(_19DataFinalServico.ToString("ddMMyyyy"));
            registro.Append(_20HoraInicioServico.ToString("HHmmss"));
            registro.Append(_21HoraFinalServico.ToString("HHmmss"));
            registro.Append(_22Turno.ToString().PadLeft(1, '0'));
            registro.Append(Convert.ToInt32(_23ValorBotoeira * 100).ToString().PadLeft(10, '0'));
            registro.Append(Convert.ToInt32(_24ValorDinheiro * 100).ToString().PadLeft(10, '0'));
            // A semicolon follows the quantity, and the items string is then appended unchanged. A
            // null items string adds nothing.
            registro.Append(_25QuantidadeAplicacao.ToString().PadLeft(2, '0') + ";");
            registro.Append(_26Itens);

            return registro.ToString();
        }

        //**linha item**
        public string linhaItem
        {
            // Unlike the other record properties, this one adds no signature block.
            get { return WriteLineLinhaItem(); }
        }

        /// <summary>
        /// The separator is always ";" here, so every item string ends with a semicolon.
        /// </summary>
        public void LoadStructLinhaItem(decimal ContadorStatistico, decimal ValorUnitario, decimal QuantidadePassagem)
        {
            _27ContadorStatistico = ContadorStatistico;
            _28ValorUnitario = ValorUnitario;
            _29QuantidadePassagem = QuantidadePassagem;
            _30Separador = ";";
        }

        /// <summary>
        /// Gives 3+4+5+1 = 13 characters. For example, counter 7, unit value 2.5 and quantity 12
        /// give "007" + "0250" + "00012" + ";".
        /// </summary>
        private string WriteLineLinhaItem()
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(_27ContadorStatistico.ToString().PadLeft(3, '0'));
            registro.Append(Convert.ToInt32(_28ValorUnitario * 100).ToString().PadLeft(4, '0'));
            registro.Append(_29QuantidadePassagem.ToString().PadLeft(5, '0'));
            registro.Append(_30Separador);

            return registro.ToString();
        }

        //**rodape**
        public string rodape
        {
            get { return WriteLineRodape() + WriteLineAssinatura(); }
        }

        /// <summary>
        /// Only the type and version are set. The footer output needs just these two fields plus
        /// the signature block.
        /// </summary>
        public void LoadStructRodape(decimal tipoRegistro, decimal versaoRegistro)
        {
            _01TipoRegistro = tipoRegistro;
            _02VersaoRegistro = versaoRegistro;
        }

        /// <summary>
        /// For example, type 99 and version 1 give "9901", and the signature block then follows it
        /// through rodape.
        /// </summary>
        private string WriteLineRodape()
        {
            StringBuilder registro = new StringBuilder();
            registro.Append(_01TipoRegistro.ToString().PadLeft(2, '0'));
            registro.Append(_02VersaoRegistro.ToString().PadLeft(2, '0'));

            return registro.ToString();
        }
    }
}
