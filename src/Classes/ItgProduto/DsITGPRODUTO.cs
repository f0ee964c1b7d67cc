/*
 * Defines the typed table ITGPRODUTO, whose four columns match the list that ITGPRODUTO selects,
 * and a row class whose typed properties cast stored values directly.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgProduto
{
    /// <summary>
    /// Tabela tipada dos produtos cadastrados no módulo integrador.
    /// </summary>
    public class DsITGPRODUTO
    {
        public class ITGPRODUTODataTable : TypedTableBase<ITGPRODUTORow>
        {
            public ITGPRODUTODataTable()
            {
                TableName = "ITGPRODUTO";
                Columns.Add("IDPRODUTO", typeof(decimal));
                // IDAPP has no typed property; GetItgProdutoFindByIDAPP searches on it, and it is
                // read through the row indexer.
                Columns.Add("IDAPP", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("CODHISTORICO", typeof(string));
            }

            public ITGPRODUTORow this[int index] { get { return (ITGPRODUTORow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGPRODUTORow(builder); }
        }

        public class ITGPRODUTORow : DataRow
        {
            internal ITGPRODUTORow(DataRowBuilder builder) : base(builder) { }

            public decimal IDPRODUTO { get { return (decimal)this["IDPRODUTO"]; } set { this["IDPRODUTO"] = value; } }
            public string DESCRICAO { get { return (string)this["DESCRICAO"]; } set { this["DESCRICAO"] = value; } }
            /// <summary>
            /// CODHISTORICO is a string with no IsNull helper, so a DBNull value throws
            /// InvalidCastException here.
            /// </summary>
            public string CODHISTORICO { get { return (string)this["CODHISTORICO"]; } set { this["CODHISTORICO"] = value; } }
        }
    }
}
