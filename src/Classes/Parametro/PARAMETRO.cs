/*
 * Reads one configuration value. GetParametro builds six equality filters (company, module code,
 * parameter id, group, name and year) and a join of the PARAMETRO and MODULO tables on IDMODULO,
 * then passes them to READ.Pesquisar to fill a typed table. GetValorParametro takes VALORPARAMETRO
 * from the first row of that table. It returns an empty string when no row matches and also when
 * the value is DBNull, so callers cannot tell a missing parameter from an empty one. Both methods
 * rethrow errors as a plain Exception that keeps only the message.
 */
using System;
using System.Text;
using Utils.Classes;
using Configuracoes.Classes.Parametro;

namespace Integrador_Maker.Classes.Parametro
{
    public class PARAMETRO
    {
        /// <summary>
        /// Only the first row is used, even if the filters match several rows. The using block
        /// releases the table once the value has been read.
        /// </summary>
        public string GetValorParametro(string idEmpresa, string siglaModulo, string idParametro, string grupoParametro, string nomeParametro, string ano, string connectionString)
        {
            try
            {
                using (DsPARAMETRO.PARAMETRODataTable dt = GetParametro(idEmpresa, siglaModulo, idParametro, grupoParametro, nomeParametro, ano, connectionString))
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The DBNull check must come before the typed property, because a typed
                        // DataSet column accessor throws when the column holds null.
                        if (dt[0]["VALORPARAMETRO"] != DBNull.Value)
                            return dt[0].VALORPARAMETRO;
                        else
                            return string.Empty;
                    }
                    else
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Every argument is passed as a string, including the numeric ones, and goes into the
        /// matching search field below.
        /// </summary>
        public DsPARAMETRO.PARAMETRODataTable GetParametro(string idEmpresa, string siglaModulo, string idParametro, string grupoParametro, string nomeParametro, string ano, string connectionString)
        {
            try
            {
                using (DsPARAMETRO.PARAMETRODataTable dt = new DsPARAMETRO.PARAMETRODataTable())
                {
                    #region Campos de pesquisa
                    // The count 6 sets how many slots ListaCampos has, and indexes 0 to 5 are
                    // filled below. Adding a filter means raising this number and filling the new
                    // index.
                    Utils.Classes.READ.CamposPesq2 campos = new Utils.Classes.READ.CamposPesq2(6);

                    campos.ListaCampos[0].NomeCampo = "P.IDEMPRESA";
                    campos.ListaCampos[0].NomeParametro = "IDEMPRESA";
                    campos.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numero;
                    campos.ListaCampos[0].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[0].ValorPesquisa = idEmpresa;

                    campos.ListaCampos[1].NomeCampo = "M.SIGLA";
                    campos.ListaCampos[1].NomeParametro = "SIGLA";
                    campos.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.Texto;
                    campos.ListaCampos[1].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[1].ValorPesquisa = siglaModulo;

                    campos.ListaCampos[2].NomeCampo = "P.IDPARAMETRO";
                    campos.ListaCampos[2].NomeParametro = "IDPARAMETRO";
                    campos.ListaCampos[2].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numero;
                    campos.ListaCampos[2].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[2].ValorPesquisa = idParametro;

                    campos.ListaCampos[3].NomeCampo = "P.GRUPOPARAMETRO";
                    campos.ListaCampos[3].NomeParametro = "GRUPOPARAMETRO";
                    campos.ListaCampos[3].TipoCampo = Utils.Classes.READ.DomTipoCampo.Texto;
                    campos.ListaCampos[3].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[3].ValorPesquisa = grupoParametro;

                    campos.ListaCampos[4].NomeCampo = "P.NOMEPARAMETRO";
                    campos.ListaCampos[4].NomeParametro = "NOMEPARAMETRO";
                    campos.ListaCampos[4].TipoCampo = Utils.Classes.READ.DomTipoCampo.Texto;
                    campos.ListaCampos[4].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[4].ValorPesquisa = nomeParametro;

                    campos.ListaCampos[5].NomeCampo = "P.ANO";
                    campos.ListaCampos[5].NomeParametro = "ANO";
                    campos.ListaCampos[5].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numero;
                    campos.ListaCampos[5].TipoPesquisa = Utils.Classes.READ.DomTipoPesq.Igual;
                    campos.ListaCampos[5].ValorPesquisa = ano;
                    #endregion

                    #region Select
                    // The SELECT list, the FROM tables and the join condition are built
                    // separately, and the six filters in campos are passed on their own beside
                    // them.
                    StringBuilder strSELECT = new StringBuilder();
                    StringBuilder strWHERE = new StringBuilder();
                    StringBuilder strFROM = new StringBuilder();
                    strSELECT.Append("P.IDEMPRESA, ");
                    strSELECT.Append("M.SIGLA, ");
                    strSELECT.Append("P.IDPARAMETRO, ");
                    strSELECT.Append("P.GRUPOPARAMETRO, ");
                    strSELECT.Append("P.NOMEPARAMETRO, ");
                    strSELECT.Append("P.VALORPARAMETRO, ");
                    strSELECT.Append("P.ANO");
                    strFROM.Append("PARAMETRO P, ");
                    strFROM.Append("MODULO M");
                    strWHERE.Append("P.IDMODULO = M.IDMODULO");
                    // Pesquisar fills dt in place, so the table returned is the same instance that
                    // was created above.
                    READ.Pesquisar(dt, strFROM.ToString(), campos, strSELECT.ToString(), null, strWHERE.ToString(), connectionString);
                    return dt;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
