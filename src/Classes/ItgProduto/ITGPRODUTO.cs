/*
 * Finds one product in ITGPRODUTO by either IDPRODUTO or IDAPP. Both public lookups pass a column
 * name to one private search, which uses that name as both the filtered column and the parameter
 * name.
 */
using System;
using Utils.Classes;

namespace Integrador.Classes.ItgProduto
{
    public class ITGPRODUTO
    {
        /// <summary>
        /// Obtém o produto pelo código do produto na bilhetagem, ou null.
        /// </summary>
        public DsITGPRODUTO.ITGPRODUTORow GetItgProdutoFindByIDPRODUTO(string idProduto, string connectionString)
        {
            return GetItgProduto("IDPRODUTO", idProduto, connectionString);
        }

        /// <summary>
        /// Obtém o produto pelo código da aplicação (recargas), ou null.
        /// </summary>
        public DsITGPRODUTO.ITGPRODUTORow GetItgProdutoFindByIDAPP(string idApp, string connectionString)
        {
            return GetItgProduto("IDAPP", idApp, connectionString);
        }

        /// <summary>
        /// campo is used both as the column filtered on and as the parameter name, and is always
        /// searched as a number.
        /// </summary>
        private DsITGPRODUTO.ITGPRODUTORow GetItgProduto(string campo, string valor, string connectionString)
        {
            try
            {
                DsITGPRODUTO.ITGPRODUTODataTable dt = new DsITGPRODUTO.ITGPRODUTODataTable();
                READ.CamposPesq2 campos = new READ.CamposPesq2(1);

                campos.ListaCampos[0].NomeCampo = campo;
                campos.ListaCampos[0].NomeParametro = campo;
                campos.ListaCampos[0].TipoCampo = READ.DomTipoCampo.Numero;
                campos.ListaCampos[0].TipoPesquisa = READ.DomTipoPesq.Igual;
                campos.ListaCampos[0].ValorPesquisa = valor;

                READ.Pesquisar(dt, "ITGPRODUTO", campos, "IDPRODUTO, IDAPP, DESCRICAO, CODHISTORICO", "IDPRODUTO", null, connectionString);
                // Only the first row is kept, and rows are ordered by IDPRODUTO: if two products
                // share IDAPP 7, with IDPRODUTO 3 and 5, product 3 is returned.
                return dt.Rows.Count > 0 ? dt[0] : null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
