/*
 * Looks up single records from four tables (BCOHISTO, BCOCONTA, CTBPARAM and BCOHISTO_CONTACTB)
 * through the Pesquisar routine imported statically from READ, and returns each result as a typed
 * row from DsDADOSGLOBUS. Every method follows the same steps: create the matching typed
 * DataTable, fill one CamposPesq2 slot per filter (column, parameter name, field type, equality
 * test and value), build the selected column list in a StringBuilder, call Pesquisar with the
 * table name and connection string, then return the first row or null. The class holds no fields,
 * so the methods share no state and can be called in any order. GetPlanoContabilHistorico filters
 * on NROPLANO, the column that GetPlanoContabil selects.
 */
using System.Text;
using Utils.Classes;
using static Utils.Classes.READ;

namespace Integrador_Maker.Classes.DadosGlobus
{
    public class DADOSGLOBUS
    {

        /// <summary>
        /// Obtém um histórico bancário de acordo com os parâmetros informados.
        /// </summary>
        /// <param name="codEmpresa"></param>
        /// <param name="codFilial"></param>
        /// <param name="codHistorico"></param>
        /// <param name="connectionString"></param>
        public DsDADOSGLOBUS.HISTORICORow GetHistorico(string codEmpresa, string codFilial, string codHistorico, string connectionString)
        {
            // The typed table lives only inside this using block and is disposed once the row has
            // been picked out of it.
            using (var dt = new DsDADOSGLOBUS.HISTORICODataTable())
            {
                // This method uses Configuracao.E03 and fills Campo01 to Campo03 below.
                // GetPlanoContabil pairs E02 with two slots and GetPlanoContabilHistorico pairs
                // E04 with four, so a filter added or removed here should follow the same pairing.
                CamposPesq2 wCampos =
                    new CamposPesq2((int)DomCampoPesquisa.Configuracao.E03);

                // Each slot links a query column to a parameter name and a raw string value. With
                // codEmpresa "1", codFilial "2" and codHistorico "15", the three Igual filters ask
                // Pesquisar for BCOHISTO rows whose CODIGOEMPRESA, CODIGOFL and CODHISTOBCO equal
                // those values.
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeCampo = " CODIGOEMPRESA ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeParametro = "codigoEmpresa";
                // The column is marked Numero even though the value arrives as a string, so
                // turning the text into a number is left to Pesquisar.
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].ValorPesquisa = codEmpresa;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeCampo = " CODIGOFL ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeParametro = "codigoFl";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].ValorPesquisa = codFilial;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeCampo = " CODHISTOBCO ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeParametro = "codHistorico";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].ValorPesquisa = codHistorico;

                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbWhere = new StringBuilder();
                StringBuilder sbOrderBy = new StringBuilder();

                // Every entry except the last ends with a comma, so a column appended at the end
                // needs a comma added to the line before it.
                sbCampos.AppendLine(" CODIGOEMPRESA, ");
                sbCampos.AppendLine(" CODIGOFL, ");
                sbCampos.AppendLine(" CODHISTOBCO, ");
                // DEBCREDHISTBCO is selected under the alias TIPOHISTORICO, so the result carries
                // the aliased name and not the table's own column name.
                sbCampos.AppendLine(" DEBCREDHISTBCO AS TIPOHISTORICO, ");
                sbCampos.AppendLine(" CODTPDESPESA, ");
                sbCampos.AppendLine(" CODTPRECEITA ");

                // The argument after the column list is CODHISTOBCO here. Each method passes one
                // of its own selected columns in this position: NOMECONTABCO, NROPLANO or
                // CODCONTACTB. The results are then read back from dt.
                Pesquisar(dt, " BCOHISTO ", wCampos, sbCampos.ToString(), " CODHISTOBCO ", sbWhere.ToString(), connectionString);

                // Only the first row is returned, so if several rows match the three codes the
                // rest are dropped. When nothing matches the caller gets null and must check for
                // it.
                if (dt != null && dt.Rows.Count > 0)
                    return dt[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Obtém uma conta de acordo com os parâmetros informados.
        /// </summary>
        /// <param name="codBanco"></param>
        /// <param name="codAgencia"></param>
        /// <param name="conta"></param>
        /// <param name="connectionString"></param>
        public DsDADOSGLOBUS.CONTARow GetConta(string codBanco, string codAgencia, string conta, string connectionString)
        {
            using (var dt = new DsDADOSGLOBUS.CONTADataTable())
            {
                // Three filters under E03, the same pairing that GetHistorico uses.
                CamposPesq2 wCampos =
                    new CamposPesq2((int)DomCampoPesquisa.Configuracao.E03);

                // Bank and agency are compared as numbers through the same Igual test as the
                // history lookup.
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeCampo = " CODBANCO ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeParametro = "codBanco";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].ValorPesquisa = codBanco;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeCampo = " CODAGENCIA ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeParametro = "codAgencia";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].ValorPesquisa = codAgencia;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeCampo = " CODCONTABCO ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeParametro = "conta";
                // The account column is the one filter in this file marked Texto, so the value in
                // conta is passed to Pesquisar as text rather than as a number.
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoCampo = DomTipoCampo.Texto;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].ValorPesquisa = conta;

                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbWhere = new StringBuilder();
                StringBuilder sbOrderBy = new StringBuilder();

                // The select list repeats the three filter columns and adds NOMECONTABCO, which is
                // also the column passed to Pesquisar after the list.
                sbCampos.AppendLine(" CODBANCO, ");
                sbCampos.AppendLine(" CODAGENCIA, ");
                sbCampos.AppendLine(" CODCONTABCO, ");
                sbCampos.AppendLine(" NOMECONTABCO ");

                Pesquisar(dt, " BCOCONTA ", wCampos, sbCampos.ToString(), " NOMECONTABCO ", sbWhere.ToString(), connectionString);

                // Returns the first matching account, or null when the bank, agency and account
                // find no row.
                if (dt != null && dt.Rows.Count > 0)
                    return dt[0];
                else
                    return null;
            }
        }
        /// <summary>
        /// Obtém um plano contábil de acordo com os parâmetros informados.
        /// </summary>
        /// <param name="codEmpresa"></param>
        /// <param name="CodFilial"></param>
        /// <param name="connectionString"></param>
        public DsDADOSGLOBUS.PLANOCONTABILRow GetPlanoContabil(string codEmpresa, string CodFilial, string connectionString)
        {
            using (var dt = new DsDADOSGLOBUS.PLANOCONTABILDataTable())
            {
                // Only two filters under E02, so the lookup is by company and branch alone. The
                // parameter names here are codEmpresa and codFilial, unlike the codigoEmpresa and
                // codigoFl that GetHistorico uses for the same columns.
                CamposPesq2 wCampos =
                    new CamposPesq2((int)DomCampoPesquisa.Configuracao.E02);

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeCampo = " CODIGOEMPRESA ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeParametro = "codEmpresa";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].ValorPesquisa = codEmpresa;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeCampo = " CODIGOFL ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeParametro = "codFilial";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].ValorPesquisa = CodFilial;

                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbWhere = new StringBuilder();
                StringBuilder sbOrderBy = new StringBuilder();

                // NROPLANO is the only selected column that is not also a filter, and it is the
                // value a caller can feed to GetPlanoContabilHistorico as nrPlano.
                sbCampos.AppendLine(" CODIGOEMPRESA, ");
                sbCampos.AppendLine(" CODIGOFL, ");
                sbCampos.AppendLine(" NROPLANO ");

                // The CTBPARAM query passes NROPLANO in the position after the column list.
                Pesquisar(dt, " CTBPARAM ", wCampos, sbCampos.ToString(), " NROPLANO ", sbWhere.ToString(), connectionString);

                // Returns the first CTBPARAM row for the company and branch, or null when none
                // exists.
                if (dt != null && dt.Rows.Count > 0)
                    return dt[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Obtém um plano contábil de um histórico bancário informados na operação.
        /// </summary>
        /// <param name="codEmpresa"></param>
        /// <param name="nrPlano"></param>
        /// <param name="connectionString"></param>
        public DsDADOSGLOBUS.PLANOCONTABILHISTORICORow GetPlanoContabilHistorico(string codEmpresa, string CodFilial, string nrPlano, string codHistorico, string connectionString)
        {
            using (var dt = new DsDADOSGLOBUS.PLANOCONTABILHISTORICODataTable())
            {
                // Four filters under E04: company, branch, history code and plan number.
                CamposPesq2 wCampos =
                    new CamposPesq2((int)DomCampoPesquisa.Configuracao.E04);

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeCampo = " CODIGOEMPRESA ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].NomeParametro = "codEmpresa";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo01].ValorPesquisa = codEmpresa;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeCampo = " CODIGOFL ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].NomeParametro = "codFilial";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo02].ValorPesquisa = CodFilial;

                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeCampo = " CODHISTOBCO ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].NomeParametro = "codHistorico";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo03].ValorPesquisa = codHistorico;

                // For example, with codEmpresa "1", CodFilial "2", codHistorico "15" and nrPlano
                // "3" taken from GetPlanoContabil, Pesquisar is asked for BCOHISTO_CONTACTB rows
                // matching all four values at once.
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo04].NomeCampo = " NROPLANO ";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo04].NomeParametro = "nrPlano";
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo04].TipoCampo = DomTipoCampo.Numero;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo04].TipoPesquisa = DomTipoPesq.Igual;
                wCampos.ListaCampos[(int)DomCampoPesquisa.Campos.Campo04].ValorPesquisa = nrPlano;

                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbWhere = new StringBuilder();
                StringBuilder sbOrderBy = new StringBuilder();

                // The select list holds the four filter columns plus CODCONTACTB, the one value
                // this lookup adds beyond its inputs.
                sbCampos.AppendLine("  CODIGOEMPRESA, ");
                sbCampos.AppendLine("  CODIGOFL, ");
                sbCampos.AppendLine("  CODHISTOBCO, ");
                sbCampos.AppendLine("  NROPLANO, ");
                sbCampos.AppendLine("  CODCONTACTB ");

                // CODCONTACTB is passed in the position after the column list.
                Pesquisar(dt, " BCOHISTO_CONTACTB ", wCampos, sbCampos.ToString(), " CODCONTACTB ", sbWhere.ToString(), connectionString);

                // Returns the first matching row, whose CODCONTACTB is the result the caller is
                // after, or null when the history code has no entry under that plan.
                if (dt != null && dt.Rows.Count > 0)
                    return dt[0];
                else
                    return null;
            }
        }

    }

}
