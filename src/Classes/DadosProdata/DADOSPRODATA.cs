/*
 * Reads sales, open sessions and fare-collection data from an Oracle database into typed
 * DataTables from DsDADOSPRODATA. Each public method builds SQL text in StringBuilders: a select
 * list, a FROM/join part, a WHERE part that also carries the GROUP BY, and an ORDER BY string. It
 * describes any filter conditions in a CamposPesq2 as column, parameter name, type, comparison and
 * value, then hands all of it with the connection string to Pesquisar from Utils.Classes.READ and
 * returns the table it passed in. Comma-separated code lists go through ListaNumerica before they
 * are put into the SQL text. Header rows carry the key columns TP_ID, DP_ID, CDE_ID, CSE_ID and
 * COL_ID, which are the parameters of GetColetaDetalheProdata, and its CTM_SRVID extends that key
 * for GetColetaDetalheItemProdata.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static Utils.Classes.READ;
using System.Text;

namespace Integrador_Maker.Classes.DadosProdata
{
    /// <summary>
    /// Has no fields, so calls share no state and can run in any order; each public method wraps
    /// its whole body in a catch that rethrows a plain Exception.
    /// </summary>
    public class DADOSPRODATA
    {
        /// <summary>
        /// Normalizes a comma-separated list of codes into plain invariant-culture numbers so it
        /// can be spliced into an IN or NOT IN clause. For example, "'10', 20 ,-3.50" becomes
        /// "10,20,-3.50". A null list fails at Split, and an empty item, as in "1,,2", fails the
        /// parse and throws.
        /// </summary>
        private static string ListaNumerica(string lista)
        {
            List<string> itens = new List<string>();
            // Splits on commas only; semicolons or spaces used as separators leave the whole text
            // as one item that then fails to parse.
            foreach (string item in lista.Split(','))
            {
                // Whitespace is trimmed on both sides of the quote strip, so " ' 7 ' " reduces to
                // "7". The parse styles below do not allow surrounding white space, so this
                // trimming is required.
                string valor = item.Trim().Trim('\'').Trim();
                decimal numero;
                // Allows only an optional sign and a decimal point with the invariant '.'
                // separator. Thousands separators, exponents and a comma decimal such as "3,5" are
                // rejected, and "3,5" would have been split into two items anyway.
                if (!decimal.TryParse(valor, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out numero))
                {
                    // Callers catch this and rethrow it as a plain Exception with the same
                    // message, so the ArgumentException type does not reach their callers.
                    throw new ArgumentException("Lista de códigos inválida.");
                }
                // Writing the parsed decimal back out, rather than the trimmed text, guarantees
                // that only digits, a sign and a '.' reach the SQL. Decimal keeps its scale, so
                // "2.50" stays "2.50".
                itens.Add(numero.ToString(CultureInfo.InvariantCulture));
            }
            // Joined without spaces. A single-item list yields just that number, for example "5".
            return string.Join(",", itens);
        }

        /// <summary>
        /// Returns one row per device, product and day for POS sales (TIPOINTEGRACAO 0), and one
        /// row per provider, application and day for recharge orders (TIPOINTEGRACAO 1), both over
        /// the same inclusive day range. The two queries are combined as a parenthesized UNION ALL
        /// that is passed as the FROM part, so the outer query selects its columns by alias and
        /// sorts the merged rows.
        /// </summary>
        public DsDADOSPRODATA.VENDAPRODATADataTable GetVendaProdata(DateTime dataInicial, DateTime dataFinal, string listaLocationNotIn, string listaProviderIn, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.VENDAPRODATADataTable TabelaBanco = new DsDADOSPRODATA.VENDAPRODATADataTable())
                {
                    // Zero conditions: the dates and code lists are written into the SQL text
                    // itself, so no filter values are described here.
                    CamposPesq2 ListaCampos = new CamposPesq2(0);

                    // These are the aliases produced by both halves of the UNION ALL; the outer
                    // select relies on those alias names, so renaming an alias in either half
                    // breaks this list.
                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine("IDCAIXA,");
                    Campos.AppendLine("IDPRODUTO,");
                    Campos.AppendLine("PRODUTO,");
                    Campos.AppendLine("DATAREF,");
                    Campos.AppendLine("CAIXA,");
                    Campos.AppendLine("IDLOCATION,");
                    Campos.AppendLine("VALORVENDA,");
                    Campos.AppendLine("TIPOINTEGRACAO");

                    StringBuilder Inner = new StringBuilder();
                    // Left empty because every condition lives inside the subquery; it is still
                    // passed to Pesquisar.
                    StringBuilder Where = new StringBuilder();

                    // The whole UNION ALL sits in parentheses so it can act as a derived table in
                    // the FROM part.
                    Inner.AppendLine(" ( ");
                    Inner.AppendLine("SELECT ");
                    Inner.AppendLine("PD.PD_CODE AS IDCAIXA, ");
                    Inner.AppendLine("PTDT.PP_CODE AS IDPRODUTO, ");
                    Inner.AppendLine("PP.PP_LONGDESC AS PRODUTO, ");
                    Inner.AppendLine("TRUNC(PTMT.PTM_DATE) AS DATAREF,");
                    Inner.AppendLine("PD.PD_DESC AS CAIXA, ");
                    Inner.AppendLine("PD.PL_CODE AS IDLOCATION, ");
                    // Adds the item prices of all qualifying transaction lines for the same
                    // device, product and calendar day.
                    Inner.AppendLine("SUM(PTDT.PTD_TRANPRICE) AS VALORVENDA, ");
                    // Constant tag that lets consumers tell POS rows (0) from recharge rows (1)
                    // once the two halves are merged.
                    Inner.AppendLine("0 AS TIPOINTEGRACAO ");
                    Inner.AppendLine("FROM POS_TRANMT PTMT ");
                    // Detail lines are matched on both transaction number and device code, so
                    // equal transaction numbers on different devices are not mixed.
                    Inner.AppendLine("INNER JOIN POS_TRANDT PTDT ON PTMT.PTM_TRANNBR = PTDT.PTM_TRANNBR AND PTMT.PD_CODE = PTDT.PD_CODE ");
                    Inner.AppendLine("INNER JOIN POS_DEVICE PD ON PTMT.PD_CODE = PD.PD_CODE ");
                    Inner.AppendLine("INNER JOIN POS_LOCATIONS PL ON PD.PL_CODE = PL.PL_CODE ");
                    Inner.AppendLine("INNER JOIN POS_PRODUCTS PP ON PP.PP_CODE = PTDT.PP_CODE ");
                    // Each condition below ends with "AND ", so the date range, which has no
                    // trailing AND, must stay the last condition before GROUP BY.
                    Inner.AppendLine("WHERE ");
                    Inner.AppendLine("PTMT.PTM_STATUS = 'Z' AND ");
                    Inner.AppendLine("PTDT.PTD_STATUS IN ('A', 'O') AND ");
                    Inner.AppendLine("PTDT.PP_CODE IS NOT NULL AND ");
                    // Null and empty both skip the location exclusion here, unlike the string
                    // overload below, which tests only for the empty string.
                    if (!string.IsNullOrEmpty(listaLocationNotIn))
                    {
                        Inner.AppendLine("PD.PL_CODE NOT IN (" + ListaNumerica(listaLocationNotIn) + ") AND ");
                    }
                    // Each DateTime is rendered as two-digit day, two-digit month and four-digit
                    // year to match the 'DD/MM/YYYY' mask, so any time-of-day part is dropped.
                    // Because the column is also truncated, BETWEEN covers whole days at both
                    // ends. For example, a final date at 23:59 still includes rows from that day.
                    Inner.AppendLine("TRUNC(PTMT.PTM_DATE) BETWEEN TO_DATE('" + dataInicial.ToString("dd") + "/" + dataInicial.ToString("MM") + "/" + dataInicial.ToString("yyyy") + "','DD/MM/YYYY') AND TO_DATE('" + dataFinal.ToString("dd") + "/" + dataFinal.ToString("MM") + "/" + dataFinal.ToString("yyyy") + "','DD/MM/YYYY') ");
                    // Every non-aggregated column in the select must appear here, including the
                    // TRUNC expression, for the SUM to be valid.
                    Inner.AppendLine("GROUP BY PD.PD_CODE, PTDT.PP_CODE, PP.PP_LONGDESC, TRUNC(PTMT.PTM_DATE), PD.PD_DESC, PD.PL_CODE ");
                    // UNION ALL keeps duplicate rows. The second select must keep the same eight
                    // columns in the same order and with compatible types as the first.
                    Inner.AppendLine("UNION ALL ");
                    Inner.AppendLine("SELECT ");
                    Inner.AppendLine("ROMT.PRV_ID AS IDCAIXA, ");
                    Inner.AppendLine("RODT.APP_ID AS IDPRODUTO, ");
                    Inner.AppendLine("APP.APP_DESCSHORT AS PRODUTO, ");
                    Inner.AppendLine("TRUNC(ROMT.ROM_MEMODATE) AS DATAREF, ");
                    Inner.AppendLine("P.PRV_DESC AS CAIXA, ");
                    // Recharge orders have no location, so a constant 0 fills IDLOCATION to keep
                    // the column shape of the POS half.
                    Inner.AppendLine("0 AS IDLOCATION, ");
                    Inner.AppendLine("SUM(RODT.ROD_AMOUNT) AS VALORVENDA, ");
                    Inner.AppendLine("1 AS TIPOINTEGRACAO ");
                    Inner.AppendLine("FROM RECHARGEORDERDT RODT ");
                    // Detail and master rows are matched on three columns (transaction id,
                    // provider and sequence number), not on the transaction id alone.
                    Inner.AppendLine("INNER JOIN RECHARGEORDERMT ROMT ON RODT.ROM_TRANID = ROMT.ROM_TRANID AND RODT.PRV_ID = ROMT.PRV_ID AND RODT.ROM_SEQNBR = ROMT.ROM_SEQNBR ");
                    Inner.AppendLine("INNER JOIN APPLICATIONS APP ON RODT.APP_ID = APP.APP_ID ");
                    Inner.AppendLine("INNER JOIN PROVIDERS P ON ROMT.PRV_ID = P.PRV_ID ");
                    Inner.AppendLine("WHERE ");
                    Inner.AppendLine("ROMT.ROM_RECSTAT = 'A' AND ");
                    Inner.AppendLine("ROMT.ROM_STATUS = 'Q' AND ");
                    // A non-empty list restricts recharge rows to those providers after
                    // ListaNumerica normalizes them.
                    if (!string.IsNullOrEmpty(listaProviderIn)) { 
                        Inner.AppendLine("ROMT.PRV_ID IN (" + ListaNumerica(listaProviderIn) + ") AND ");
                    }
                    else{ 
                        // An empty or null provider list does not widen the branch to every
                        // provider. It restricts it to PRV_ID -1, so recharges are included only
                        // when providers are named.
                        Inner.AppendLine("ROMT.PRV_ID IN (-1) AND ");
                    }
                    // Same day-based inclusive range as the POS half, applied to the memo date of
                    // the recharge order.
                    Inner.AppendLine("TRUNC(ROMT.ROM_MEMODATE) BETWEEN TO_DATE('" + dataInicial.ToString("dd") + "/" + dataInicial.ToString("MM") + "/" + dataInicial.ToString("yyyy") + "','DD/MM/YYYY') AND TO_DATE('" + dataFinal.ToString("dd") + "/" + dataFinal.ToString("MM") + "/" + dataFinal.ToString("yyyy") + "','DD/MM/YYYY') ");
                    Inner.AppendLine("GROUP BY ROMT.PRV_ID, RODT.APP_ID, APP.APP_DESCSHORT, TRUNC(ROMT.ROM_MEMODATE), P.PRV_DESC ");
                    Inner.AppendLine(" ) ");

                    // The sort runs on the outer aliases, so rows from both sources are
                    // interleaved by day first, then by type, device or provider, and product
                    // name.
                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), "DATAREF, TIPOINTEGRACAO, IDCAIXA, PRODUTO", Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                // Only the message survives; the original exception type and stack trace are not
                // attached.
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Returns POS sales only, with no TIPOINTEGRACAO column, summed per device, product and
        /// day. Unlike the DateTime overload, the date range is not written into the SQL text. It
        /// is described as two conditions whose values are the caller's strings, so their expected
        /// format depends on how Pesquisar handles tpData values.
        /// </summary>
        public DsDADOSPRODATA.VENDAPRODATADataTable GetVendaProdata(string dataInicial, string dataFinal, string listaLocationIgnore, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.VENDAPRODATADataTable TabelaBanco = new DsDADOSPRODATA.VENDAPRODATADataTable())
                {
                    // Two conditions on the same truncated date column form an inclusive range: at
                    // or after dataInicial, and at or before dataFinal.
                    CamposPesq2 ListaCampos = new CamposPesq2(2);

                    ListaCampos.ListaCampos[0].NomeCampo = " TRUNC(PTMT.PTM_DATE) ";
                    ListaCampos.ListaCampos[0].NomeParametro = "dataInicial";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Maior_Igual;
                    ListaCampos.ListaCampos[0].ValorPesquisa = dataInicial;

                    ListaCampos.ListaCampos[1].NomeCampo = " TRUNC(PTMT.PTM_DATE) ";
                    ListaCampos.ListaCampos[1].NomeParametro = "dataFinal";
                    ListaCampos.ListaCampos[1].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Menor_Igual;
                    ListaCampos.ListaCampos[1].ValorPesquisa = dataFinal;

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" PD.PD_CODE AS IDCAIXA, ");
                    Campos.AppendLine(" PTDT.PP_CODE AS IDPRODUTO, ");
                    Campos.AppendLine(" PP.PP_LONGDESC AS PRODUTO, ");
                    Campos.AppendLine(" TRUNC(PTMT.PTM_DATE) AS DATAREF, ");
                    Campos.AppendLine(" PD.PD_DESC AS CAIXA, ");
                    Campos.AppendLine(" PD.PL_CODE AS IDLOCATION, ");
                    Campos.AppendLine(" SUM(PTDT.PTD_TRANPRICE) AS VALORVENDA ");

                    StringBuilder Inner = new StringBuilder();
                    // Tables are listed comma-separated with no join syntax; the join predicates
                    // are in the WHERE text below, so removing one of them there multiplies the
                    // rows.
                    Inner.AppendLine(" POS_TRANMT PTMT, ");
                    Inner.AppendLine(" POS_TRANDT PTDT, ");
                    Inner.AppendLine(" POS_DEVICE PD, ");
                    Inner.AppendLine(" POS_LOCATIONS PL, ");
                    Inner.AppendLine(" POS_PRODUCTS PP ");

                    StringBuilder Where = new StringBuilder();
                    // Transaction lines are matched on both transaction number and device code, as
                    // in the UNION version.
                    Where.AppendLine(" PTMT.PTM_TRANNBR = PTDT.PTM_TRANNBR ");
                    Where.AppendLine(" AND PTMT.PD_CODE = PTDT.PD_CODE ");
                    Where.AppendLine(" AND PTMT.PD_CODE = PD.PD_CODE ");
                    Where.AppendLine(" AND PD.PL_CODE = PL.PL_CODE ");
                    Where.AppendLine(" AND PP.PP_CODE = PTDT.PP_CODE ");
                    Where.AppendLine(" AND PTMT.PTM_STATUS = 'Z' ");
                    Where.AppendLine(" AND PTDT.PTD_STATUS IN ('A', 'O') ");
                    Where.AppendLine(" AND PTDT.PP_CODE IS NOT NULL ");
                    // Only the empty string skips the exclusion. A null list is passed to
                    // ListaNumerica, where Split throws, and the caller sees the wrapped
                    // Exception.
                    if (listaLocationIgnore != string.Empty)
                    {
                        Where.AppendLine(" AND PD.PL_CODE NOT IN ("+ ListaNumerica(listaLocationIgnore) + ")");
                    }
                    // The GROUP BY travels at the end of the WHERE text, so any condition appended
                    // to the WHERE must come before this point.
                    Where.AppendLine(" GROUP BY PD.PD_CODE, ");
                    Where.AppendLine(" PTDT.PP_CODE, ");
                    Where.AppendLine(" PP.PP_LONGDESC, ");
                    Where.AppendLine(" TRUNC(PTMT.PTM_DATE), ");
                    Where.AppendLine(" PD.PD_DESC, ");
                    Where.AppendLine(" PD.PL_CODE ");

                    // Sorted by the truncated date, device code and product description, which are
                    // expressions rather than aliases because there is no outer query here.
                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), " TRUNC(PTMT.PTM_DATE), PD.PD_CODE, PP.PP_LONGDESC ", Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Lists devices whose session has a start but no end, with the session start time, limited
        /// to sessions that started within an inclusive day range. Devices without a description
        /// are left out, and a location list can exclude devices.
        /// </summary>
        public DsDADOSPRODATA.SESSOESDataTable GetSessaoAberta(string dataInicial, string dataFinal, string listaLocationIgnore, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.SESSOESDataTable TabelaBanco = new DsDADOSPRODATA.SESSOESDataTable())
                {
                    // One condition is enough because the Entre comparison takes both ends of the
                    // range, using ValorPesquisa and ValorPesquisaFinal.
                    CamposPesq2 ListaCampos = new CamposPesq2(1);

                    ListaCampos.ListaCampos[0].NomeCampo = " TRUNC(PS.PS_STARTSESSION) ";
                    ListaCampos.ListaCampos[0].NomeParametro = "dataInicial";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Entre;
                    ListaCampos.ListaCampos[0].ValorPesquisa = dataInicial;
                    ListaCampos.ListaCampos[0].ValorPesquisaFinal = dataFinal;

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" PD.PD_CODE AS IDCAIXA, ");
                    Campos.AppendLine(" PD.PL_CODE AS IDLOCATION, ");
                    Campos.AppendLine(" PD.PD_DESC AS CAIXA, ");
                    // The full start timestamp is returned; only the filter uses the truncated
                    // date.
                    Campos.AppendLine(" PS.PS_STARTSESSION AS DATAABERTURA ");

                    StringBuilder Inner = new StringBuilder();
                    Inner.AppendLine(" POS_SESSION PS ");
                    Inner.AppendLine(" INNER JOIN POS_DEVICE PD ON PD.PD_CODE = PS.PD_CODE ");

                    StringBuilder Where = new StringBuilder();
                    // A missing end timestamp is what marks a session as open.
                    Where.AppendLine(" PS.PS_ENDSESSION IS NULL ");
                    Where.AppendLine(" AND PD.PD_DESC IS NOT NULL ");
                    // As in the string sales overload, only the empty string skips this filter and
                    // null reaches ListaNumerica.
                    if (listaLocationIgnore != string.Empty)
                    {
                        // This clause begins without a leading space; it relies on AppendLine's
                        // line break to separate it from the previous condition.
                        Where.AppendLine("AND PD.PL_CODE NOT IN ("+ ListaNumerica(listaLocationIgnore) + " ) ");
                    }

                    // Ordered by device description only, so several open sessions on one device
                    // keep no defined order among themselves.
                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), " PD.PD_DESC ", Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }



        /// <summary>
        /// Returns one header row per collect for one company, department and cash desk within an
        /// inclusive day range, keeping only collects whose COL_IMP is null. The five conditions
        /// are all described in CamposPesq2 as strings; the three ids are typed Numero, and the two
        /// dates are a &gt;= / &lt;= pair on the truncated register date.
        /// </summary>
        public DsDADOSPRODATA.COLETACABECALHODataTable GetColetaProdata(string idEmpresa, string idDepartamento, string idCaixa, string dataInicial, string dataFinal, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.COLETACABECALHODataTable TabelaBanco = new DsDADOSPRODATA.COLETACABECALHODataTable())
                {
                    // Five conditions, indexed 0 to 4; the array size must match the highest index
                    // used.
                    CamposPesq2 ListaCampos = new CamposPesq2(5);

                    ListaCampos.ListaCampos[0].NomeCampo = " CTM.TP_ID ";
                    ListaCampos.ListaCampos[0].NomeParametro = "idEmpresa";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[0].ValorPesquisa = idEmpresa;

                    ListaCampos.ListaCampos[1].NomeCampo = " CTM.DP_ID ";
                    ListaCampos.ListaCampos[1].NomeParametro = "idDepartamento";
                    ListaCampos.ListaCampos[1].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[1].ValorPesquisa = idDepartamento;

                    ListaCampos.ListaCampos[2].NomeCampo = " CTM.CDE_ID ";
                    ListaCampos.ListaCampos[2].NomeParametro = "idCaixa";
                    ListaCampos.ListaCampos[2].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[2].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[2].ValorPesquisa = idCaixa;

                    ListaCampos.ListaCampos[3].NomeCampo = " TRUNC(COL.COL_REGDATE) ";
                    ListaCampos.ListaCampos[3].NomeParametro = "dataInicial";
                    ListaCampos.ListaCampos[3].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[3].TipoPesquisa = DomTipoPesq.Maior_Igual;
                    ListaCampos.ListaCampos[3].ValorPesquisa = dataInicial;

                    ListaCampos.ListaCampos[4].NomeCampo = " TRUNC(COL.COL_REGDATE) ";
                    ListaCampos.ListaCampos[4].NomeParametro = "dataFinal";
                    ListaCampos.ListaCampos[4].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[4].TipoPesquisa = DomTipoPesq.Menor_Igual;
                    ListaCampos.ListaCampos[4].ValorPesquisa = dataFinal;

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" CTM.TP_ID, ");
                    Campos.AppendLine(" CTM.DP_ID, ");
                    Campos.AppendLine(" CTM.CDE_ID, ");
                    Campos.AppendLine(" CTM.CSE_ID, ");
                    Campos.AppendLine(" CTM.COL_ID, ");
                    // The desk and session keys are selected again under their own aliases next to
                    // the raw CTM columns, so both forms are present in the table.
                    Campos.AppendLine(" CDE.CDE_ID AS CODCAIXA, ");
                    Campos.AppendLine(" CDE.TP_ID AS CODEMPRESA, ");
                    Campos.AppendLine(" CDE.DP_ID AS CODDEPARTAMENTO, ");
                    Campos.AppendLine(" CSE.CSE_ID AS CODSESSAO, ");
                    Campos.AppendLine(" COL.COL_ID AS NUMCOLETA, ");
                    Campos.AppendLine(" COL.COL_REGDATE AS DATA, ");
                    Campos.AppendLine(" COL.TP_ID AS CODEMPRESACOL, ");
                    Campos.AppendLine(" COL.COL_HRID AS MATRICULA, ");
                    // Builds a 12-character operator number from three zero-padded parts of 2, 2
                    // and 8 characters. For example, ISS_ID 3, CD_ID 7 and CRD_SNR 12345 give
                    // "03", "07" and "00012345", which make "030700012345". Oracle's LPAD also
                    // cuts values longer than the width, so a nine-digit CRD_SNR keeps only its
                    // leftmost eight characters.
                    Campos.AppendLine(" LPAD(COL.ISS_ID,2,0) || LPAD(COL.CD_ID,2,0) || LPAD(COL.CRD_SNR,8,0) AS NUMOPERADOR, ");
                    Campos.AppendLine(" COL.COL_OPRFCTID AS FUNCAOOPERADOR, ");
                    // Takes the highest service id among the collect's transaction rows, not a
                    // count of those rows. Ids 1, 2 and 5 give 5.
                    Campos.AppendLine(" MAX(CTM.CTM_SRVID) AS QTDESERVICO ");

                    StringBuilder Inner = new StringBuilder();
                    Inner.AppendLine(" CASHDESKS CDE ");
                    // Each join adds one more key column along desk, session, collect and
                    // transaction master; all five-part matches are needed so that ids reused
                    // under other companies or departments do not mix.
                    Inner.AppendLine(" INNER JOIN CASHSESSIONS CSE ON CSE.TP_ID = CDE.TP_ID AND CSE.DP_ID = CDE.DP_ID AND CSE.CDE_ID = CDE.CDE_ID  ");
                    Inner.AppendLine(" INNER JOIN COLLECTS COL ON COL.TP_ID = CSE.TP_ID AND COL.DP_ID = CSE.DP_ID AND COL.CDE_ID = CSE.CDE_ID AND COL.CSE_ID = CSE.CSE_ID ");
                    Inner.AppendLine(" INNER JOIN COLLECTTRANMT CTM ON CTM.TP_ID = COL.TP_ID AND CTM.DP_ID = COL.DP_ID AND CTM.CDE_ID = COL.CDE_ID AND CTM.CSE_ID = COL.CSE_ID AND CTM.COL_ID = COL.COL_ID ");

                    StringBuilder Where = new StringBuilder();
                    Where.AppendLine(" CTM.TP_ID IS NOT NULL ");
                    // Keeps only collects where COL_IMP is null.
                    Where.AppendLine(" AND COL.COL_IMP IS NULL ");
                    // Lists every non-aggregated select expression. The LPAD concatenation must be
                    // repeated here exactly as in the select, or the query fails to group.
                    Where.AppendLine("  GROUP BY CTM.TP_ID,  ");
                    Where.AppendLine("  CTM.DP_ID,  ");
                    Where.AppendLine("  CTM.CDE_ID,  ");
                    Where.AppendLine("  CTM.CSE_ID,  ");
                    Where.AppendLine("  CTM.COL_ID,  ");
                    Where.AppendLine("  CDE.CDE_ID,  ");
                    Where.AppendLine("  CDE.TP_ID,  ");
                    Where.AppendLine("  CDE.DP_ID,  ");
                    Where.AppendLine("  CSE.CSE_ID,  ");
                    Where.AppendLine("  COL.COL_ID, ");
                    Where.AppendLine(" COL.COL_REGDATE, ");
                    Where.AppendLine("  COL.TP_ID,  ");
                    Where.AppendLine("  COL.COL_HRID,  ");
                    Where.AppendLine("  LPAD(COL.ISS_ID,2,0) || LPAD(COL.CD_ID,2,0) || LPAD(COL.CRD_SNR,8,0),  ");
                    Where.AppendLine("  COL.COL_OPRFCTID  ");

                    StringBuilder OrderBy = new StringBuilder();
                    // The sort follows the five-part collect key and then the register date,
                    // matching the drill-down key of the detail methods.
                    OrderBy.AppendLine(" CTM.TP_ID, CTM.DP_ID, CTM.CDE_ID, CTM.CSE_ID, CTM.COL_ID, COL.COL_REGDATE ");

                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), OrderBy.ToString(), Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// The same header query as the six-parameter overload, without the company, department and
        /// desk filters. It uses only the inclusive date range on the truncated register date, so
        /// it returns collects from every desk.
        /// </summary>
        public DsDADOSPRODATA.COLETACABECALHODataTable GetColetaProdata(string dataInicial, string dataFinal, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.COLETACABECALHODataTable TabelaBanco = new DsDADOSPRODATA.COLETACABECALHODataTable())
                {
                    // Only the two date conditions, at indexes 0 and 1.
                    CamposPesq2 ListaCampos = new CamposPesq2(2);

                    ListaCampos.ListaCampos[0].NomeCampo = " TRUNC(COL.COL_REGDATE) ";
                    ListaCampos.ListaCampos[0].NomeParametro = "dataInicial";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Maior_Igual;
                    ListaCampos.ListaCampos[0].ValorPesquisa = dataInicial;

                    ListaCampos.ListaCampos[1].NomeCampo = " TRUNC(COL.COL_REGDATE) ";
                    ListaCampos.ListaCampos[1].NomeParametro = "dataFinal";
                    ListaCampos.ListaCampos[1].TipoCampo = DomTipoCampo.tpData;
                    ListaCampos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Menor_Igual;
                    ListaCampos.ListaCampos[1].ValorPesquisa = dataFinal;

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" CTM.TP_ID, ");
                    Campos.AppendLine(" CTM.DP_ID, ");
                    Campos.AppendLine(" CTM.CDE_ID, ");
                    Campos.AppendLine(" CTM.CSE_ID, ");
                    Campos.AppendLine(" CTM.COL_ID, ");
                    Campos.AppendLine(" CDE.CDE_ID AS CODCAIXA, ");
                    Campos.AppendLine(" CDE.TP_ID AS CODEMPRESA, ");
                    Campos.AppendLine(" CDE.DP_ID AS CODDEPARTAMENTO, ");
                    Campos.AppendLine(" CSE.CSE_ID AS CODSESSAO, ");
                    Campos.AppendLine(" COL.COL_ID AS NUMCOLETA, ");
                    Campos.AppendLine(" COL.COL_REGDATE AS DATA, ");
                    Campos.AppendLine(" COL.TP_ID AS CODEMPRESACOL, ");
                    Campos.AppendLine(" COL.COL_HRID AS MATRICULA, ");
                    Campos.AppendLine(" LPAD(COL.ISS_ID,2,0) || LPAD(COL.CD_ID,2,0) || LPAD(COL.CRD_SNR,8,0) AS NUMOPERADOR, ");
                    Campos.AppendLine(" COL.COL_OPRFCTID AS FUNCAOOPERADOR, ");
                    Campos.AppendLine(" MAX(CTM.CTM_SRVID) AS QTDESERVICO ");

                    StringBuilder Inner = new StringBuilder();
                    Inner.AppendLine(" CASHDESKS CDE ");
                    Inner.AppendLine(" INNER JOIN CASHSESSIONS CSE ON CSE.TP_ID = CDE.TP_ID AND CSE.DP_ID = CDE.DP_ID AND CSE.CDE_ID = CDE.CDE_ID  ");
                    Inner.AppendLine(" INNER JOIN COLLECTS COL ON COL.TP_ID = CSE.TP_ID AND COL.DP_ID = CSE.DP_ID AND COL.CDE_ID = CSE.CDE_ID AND COL.CSE_ID = CSE.CSE_ID ");
                    Inner.AppendLine(" INNER JOIN COLLECTTRANMT CTM ON CTM.TP_ID = COL.TP_ID AND CTM.DP_ID = COL.DP_ID AND CTM.CDE_ID = COL.CDE_ID AND CTM.CSE_ID = COL.CSE_ID AND CTM.COL_ID = COL.COL_ID ");

                    StringBuilder Where = new StringBuilder();
                    Where.AppendLine(" CTM.TP_ID IS NOT NULL ");
                    Where.AppendLine(" AND COL.COL_IMP IS NULL ");
                    Where.AppendLine("  GROUP BY CTM.TP_ID,  ");
                    Where.AppendLine("  CTM.DP_ID,  ");
                    Where.AppendLine("  CTM.CDE_ID,  ");
                    Where.AppendLine("  CTM.CSE_ID,  ");
                    Where.AppendLine("  CTM.COL_ID,  ");
                    Where.AppendLine("  CDE.CDE_ID,  ");
                    Where.AppendLine("  CDE.TP_ID,  ");
                    Where.AppendLine("  CDE.DP_ID,  ");
                    Where.AppendLine("  CSE.CSE_ID,  ");
                    Where.AppendLine("  COL.COL_ID, ");
                    Where.AppendLine(" COL.COL_REGDATE, ");
                    Where.AppendLine("  COL.TP_ID,  ");
                    Where.AppendLine("  COL.COL_HRID,  ");
                    Where.AppendLine("  LPAD(COL.ISS_ID,2,0) || LPAD(COL.CD_ID,2,0) || LPAD(COL.CRD_SNR,8,0),  ");
                    Where.AppendLine("  COL.COL_OPRFCTID  ");

                    StringBuilder OrderBy = new StringBuilder();
                    OrderBy.AppendLine(" CTM.TP_ID, CTM.DP_ID, CTM.CDE_ID, CTM.CSE_ID, CTM.COL_ID, COL.COL_REGDATE ");

                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), OrderBy.ToString(), Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Returns one row per service (CTM_SRVID) of the collect identified by the five key
        /// values. Each row carries the master totals and the number of detail lines that have a
        /// non-null CTD_SFID.
        /// </summary>
        public DsDADOSPRODATA.COLETADETALHEDataTable GetColetaDetalheProdata(decimal TP_ID, decimal DP_ID, decimal CDE_ID, decimal CSE_ID, decimal COL_ID, string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.COLETADETALHEDataTable TabelaBanco = new DsDADOSPRODATA.COLETADETALHEDataTable())
                {
                    // The five decimals are converted with the current culture's ToString;
                    // whole-number keys such as 12 become plain "12".
                    CamposPesq2 ListaCampos = new CamposPesq2(5);

                    ListaCampos.ListaCampos[0].NomeCampo = " CTM.TP_ID ";
                    ListaCampos.ListaCampos[0].NomeParametro = "TP_ID";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[0].ValorPesquisa = TP_ID.ToString();

                    ListaCampos.ListaCampos[1].NomeCampo = " CTM.DP_ID ";
                    ListaCampos.ListaCampos[1].NomeParametro = "DP_ID";
                    ListaCampos.ListaCampos[1].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[1].ValorPesquisa = DP_ID.ToString();

                    ListaCampos.ListaCampos[2].NomeCampo = " CTM.CDE_ID ";
                    ListaCampos.ListaCampos[2].NomeParametro = "CDE_ID";
                    ListaCampos.ListaCampos[2].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[2].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[2].ValorPesquisa = CDE_ID.ToString();

                    ListaCampos.ListaCampos[3].NomeCampo = " CTM.CSE_ID ";
                    ListaCampos.ListaCampos[3].NomeParametro = "CSE_ID";
                    ListaCampos.ListaCampos[3].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[3].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[3].ValorPesquisa = CSE_ID.ToString();

                    ListaCampos.ListaCampos[4].NomeCampo = " CTM.COL_ID ";
                    ListaCampos.ListaCampos[4].NomeParametro = "COL_ID";
                    ListaCampos.ListaCampos[4].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[4].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[4].ValorPesquisa = COL_ID.ToString();

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" CTM.TP_ID, ");
                    Campos.AppendLine(" CTM.DP_ID, ");
                    Campos.AppendLine(" CTM.CDE_ID, ");
                    Campos.AppendLine(" CTM.CSE_ID, ");
                    Campos.AppendLine(" CTM.COL_ID, ");
                    Campos.AppendLine(" CTM.CTM_SRVID, ");
                    // CTM_SRVID is selected twice, once raw and once as NUMSERVICO; the GROUP BY
                    // lists it once, which covers both.
                    Campos.AppendLine(" CTM.CTM_SRVID AS NUMSERVICO, ");
                    Campos.AppendLine(" CTM.CTM_VEHID AS CARRO, ");
                    Campos.AppendLine(" CTM.CTM_LMID AS LINHA, ");
                    Campos.AppendLine(" CTM.CTM_STADATE AS DATAHORAINICIO, ");
                    Campos.AppendLine(" CTM.CTM_ENDDATE  AS DATAHORAFIM, ");
                    Campos.AppendLine(" CTM.CTM_SHIFT AS TURNO, ");
                    Campos.AppendLine(" CTM.CTM_TOTMONBOT AS TOTALBOTOEIRA, ");
                    Campos.AppendLine(" CTM.CTM_TOTMON AS TOTALDINHEIRO,     ");
                    // COUNT of a column skips nulls, so a service whose detail lines all have a
                    // null CTD_SFID still appears with a count of 0.
                    Campos.AppendLine(" COUNT(CTD.CTD_SFID) AS QUANTIDADESTATISTICAL ");

                    StringBuilder Inner = new StringBuilder();
                    Inner.AppendLine(" COLLECTTRANMT CTM ");
                    // The inner join drops services with no detail lines at all; the detail match
                    // uses all six key columns, including the service id.
                    Inner.AppendLine(" INNER JOIN COLLECTTRANDT CTD ON CTD.TP_ID = CTM.TP_ID AND CTD.DP_ID = CTM.DP_ID AND CTD.CDE_ID = CTM.CDE_ID AND CTD.CSE_ID = CTM.CSE_ID AND CTD.COL_ID = CTM.COL_ID AND CTD.CTM_SRVID = CTM.CTM_SRVID ");

                    StringBuilder Where = new StringBuilder();
                    // An always-true guard for a non-null key, placed first so the GROUP BY can
                    // follow in the same WHERE text.
                    Where.AppendLine(" CTM.TP_ID IS NOT NULL ");
                    Where.AppendLine(" GROUP BY  CTM.TP_ID, ");
                    Where.AppendLine(" CTM.DP_ID, ");
                    Where.AppendLine(" CTM.CDE_ID, ");
                    Where.AppendLine(" CTM.CSE_ID, ");
                    Where.AppendLine(" CTM.COL_ID, ");
                    Where.AppendLine(" CTM.CTM_SRVID,  ");
                    Where.AppendLine(" CTM.CTM_VEHID, ");
                    Where.AppendLine(" CTM.CTM_LMID, ");
                    Where.AppendLine(" CTM.CTM_STADATE, ");
                    Where.AppendLine(" CTM.CTM_ENDDATE, ");
                    Where.AppendLine(" CTM.CTM_SHIFT, ");
                    Where.AppendLine(" CTM.CTM_TOTMONBOT, ");
                    Where.AppendLine(" CTM.CTM_TOTMON ");

                    StringBuilder OrderBy = new StringBuilder();
                    OrderBy.AppendLine(" CTM.TP_ID, CTM.DP_ID, CTM.CDE_ID, CTM.CSE_ID, CTM.COL_ID, CTM.CTM_SRVID ");

                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), OrderBy.ToString(), Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }

        /// <summary>
        /// Returns the fare lines of one service, summing CTD_QTY per CTD_SFID and CTD_VALUE pair.
        /// Two lines with the same CTD_SFID but different values stay as separate rows, while lines
        /// with the same pair are merged into one.
        /// </summary>
        public DsDADOSPRODATA.COLETADETALHEITEMDataTable GetColetaDetalheItemProdata(decimal TP_ID, decimal DP_ID, decimal CDE_ID, decimal CSE_ID, decimal COL_ID, decimal CTM_SRVID , string connectionString)
        {
            try
            {
                using (DsDADOSPRODATA.COLETADETALHEITEMDataTable TabelaBanco = new DsDADOSPRODATA.COLETADETALHEITEMDataTable())
                {
                    // Six conditions: the five collect key values plus the service id, all typed
                    // Numero and compared for equality.
                    CamposPesq2 ListaCampos = new CamposPesq2(6);

                    ListaCampos.ListaCampos[0].NomeCampo = " CTD.TP_ID ";
                    ListaCampos.ListaCampos[0].NomeParametro = "TP_ID";
                    ListaCampos.ListaCampos[0].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[0].ValorPesquisa = TP_ID.ToString();

                    ListaCampos.ListaCampos[1].NomeCampo = " CTD.DP_ID ";
                    ListaCampos.ListaCampos[1].NomeParametro = "DP_ID";
                    ListaCampos.ListaCampos[1].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[1].ValorPesquisa = DP_ID.ToString();

                    ListaCampos.ListaCampos[2].NomeCampo = " CTD.CDE_ID ";
                    ListaCampos.ListaCampos[2].NomeParametro = "CDE_ID";
                    ListaCampos.ListaCampos[2].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[2].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[2].ValorPesquisa = CDE_ID.ToString();

                    ListaCampos.ListaCampos[3].NomeCampo = " CTD.CSE_ID ";
                    ListaCampos.ListaCampos[3].NomeParametro = "CSE_ID";
                    ListaCampos.ListaCampos[3].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[3].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[3].ValorPesquisa = CSE_ID.ToString();

                    ListaCampos.ListaCampos[4].NomeCampo = " CTD.COL_ID ";
                    ListaCampos.ListaCampos[4].NomeParametro = "COL_ID";
                    ListaCampos.ListaCampos[4].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[4].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[4].ValorPesquisa = COL_ID.ToString();

                    ListaCampos.ListaCampos[5].NomeCampo = " CTD.CTM_SRVID ";
                    ListaCampos.ListaCampos[5].NomeParametro = "CTM_SRVID";
                    ListaCampos.ListaCampos[5].TipoCampo = DomTipoCampo.Numero;
                    ListaCampos.ListaCampos[5].TipoPesquisa = DomTipoPesq.Igual;
                    ListaCampos.ListaCampos[5].ValorPesquisa = CTM_SRVID.ToString();

                    StringBuilder Campos = new StringBuilder();
                    Campos.AppendLine(" CTD.TP_ID, ");
                    Campos.AppendLine(" CTD.DP_ID, ");
                    Campos.AppendLine(" CTD.CDE_ID, ");
                    Campos.AppendLine(" CTD.CSE_ID, ");
                    Campos.AppendLine(" CTD.COL_ID, ");
                    Campos.AppendLine(" CTD.CTM_SRVID, ");
                    Campos.AppendLine(" CTD.CTD_SFID AS NUMCONTSTATISTICO, ");
                    Campos.AppendLine(" CTD.CTD_VALUE AS VALORPASSAGEM, ");
                    // For example, lines with SFID 5 and value 2.00 with quantities 3 and 4 become
                    // one row with 7, while SFID 5 and value 2.50 remains its own row.
                    Campos.AppendLine(" SUM(CTD.CTD_QTY) AS QTDEPASSAGEM  ");

                    StringBuilder Inner = new StringBuilder();
                    // Reads the detail table alone, with no joins, so every column in the select
                    // and grouping comes from CTD.
                    Inner.AppendLine(" COLLECTTRANDT CTD ");

                    StringBuilder Where = new StringBuilder();
                    // CTD_SFID 22 is always excluded; CTD_SFID 28 is kept only when its value is
                    // non-zero. For example, SFID 28 with value 0.00 fails both sides of the OR
                    // and is dropped, SFID 28 with value 3.50 passes the second side, and SFID 22
                    // fails the last AND whatever its value.
                    Where.AppendLine(" ((CTD.CTD_SFID <> 28) OR ((CTD.CTD_SFID = 28) AND (CTD.CTD_VALUE <> 0.00))) AND (CTD.CTD_SFID <> 22) ");
                    // Grouping by CTD_VALUE as well as CTD_SFID is what keeps different fare
                    // values of the same statistical code in separate rows.
                    Where.AppendLine(" GROUP BY CTD.TP_ID, CTD.DP_ID, CTD.CDE_ID, CTD.CSE_ID, CTD.COL_ID, CTD.CTM_SRVID, CTD.CTD_SFID, CTD.CTD_VALUE ");

                    StringBuilder OrderBy = new StringBuilder();
                    // Ordered by the same columns as the grouping, so rows come out by service,
                    // then statistical code, then ascending value.
                    OrderBy.AppendLine(" CTD.TP_ID, CTD.DP_ID, CTD.CDE_ID, CTD.CSE_ID, CTD.COL_ID, CTD.CTM_SRVID, CTD.CTD_SFID, CTD.CTD_VALUE ");

                    Pesquisar(TabelaBanco, Inner.ToString(), ListaCampos, Campos.ToString(), OrderBy.ToString(), Where.ToString(), connectionString);
                    return TabelaBanco;
                }
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
        }


    }
}
