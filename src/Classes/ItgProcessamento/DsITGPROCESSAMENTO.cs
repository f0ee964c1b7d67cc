/*
 * Defines the two-column typed table ITGPROCESSAMENTO. Its TableName and column names double as
 * the database table and column names, because ACESSODADOS builds its search and INSERT from them.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgProcessamento
{
    /// <summary>
    /// Tabela tipada da fila de processamento das solicitações.
    /// </summary>
    public class DsITGPROCESSAMENTO
    {
        public class ITGPROCESSAMENTODataTable : TypedTableBase<ITGPROCESSAMENTORow>
        {
            public ITGPROCESSAMENTODataTable()
            {
                TableName = "ITGPROCESSAMENTO";
                // Adding a column here adds it to every INSERT and to the parameters sent with the
                // DELETE in ITGPROCESSAMENTO.Gravar.
                Columns.Add("IDPROCESSAMENTO", typeof(decimal));
                Columns.Add("IDSOLICITACAO", typeof(decimal));
            }

            public ITGPROCESSAMENTORow this[int index] { get { return (ITGPROCESSAMENTORow)Rows[index]; } }

            /// <summary>
            /// Creates a detached row of the typed class, ready to be filled and passed to
            /// ITGPROCESSAMENTO.Gravar.
            /// </summary>
            public ITGPROCESSAMENTORow NewITGPROCESSAMENTORow() { return (ITGPROCESSAMENTORow)NewRow(); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGPROCESSAMENTORow(builder); }
        }

        public class ITGPROCESSAMENTORow : DataRow
        {
            internal ITGPROCESSAMENTORow(DataRowBuilder builder) : base(builder) { }

            public decimal IDPROCESSAMENTO { get { return (decimal)this["IDPROCESSAMENTO"]; } set { this["IDPROCESSAMENTO"] = value; } }
            public decimal IDSOLICITACAO { get { return (decimal)this["IDSOLICITACAO"]; } set { this["IDSOLICITACAO"] = value; } }
        }
    }
}
