/*
 * Defines a typed table and row for ITGSOLICITACAODET1 records. The table constructor fixes
 * nineteen columns with their .NET types. The NewRowFromBuilder override makes every row the table
 * creates an ITGSOLICITACAODET1Row, whose properties read and write those columns by name. A row
 * is obtained from NewITGSOLICITACAODET1Row, filled through the properties and attached with
 * AddITGSOLICITACAODET1Row, and ITGSOLICITACAODET1.Gravar then inserts the whole table.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet1
{
    /// <summary>
    /// Tabela tipada dos lançamentos do layout 1 (pagamentos).
    /// </summary>
    public class DsITGSOLICITACAODET1
    {
        public class ITGSOLICITACAODET1DataTable : TypedTableBase<ITGSOLICITACAODET1Row>
        {
            public ITGSOLICITACAODET1DataTable()
            {
                TableName = "ITGSOLICITACAODET1";
                // Each column's type is enforced on assignment, so a value that cannot be
                // converted to the column's decimal, string or DateTime type makes the setter
                // throw. A new row starts with every column holding DBNull.
                Columns.Add("IDSOLICITACAO", typeof(decimal));
                Columns.Add("IDCAIXA", typeof(decimal));
                Columns.Add("IDPRODUTO", typeof(decimal));
                Columns.Add("NUMEROLINHA", typeof(decimal));
                Columns.Add("BANCO", typeof(decimal));
                Columns.Add("AGENCIA", typeof(decimal));
                Columns.Add("CONTA", typeof(string));
                Columns.Add("DATA", typeof(DateTime));
                Columns.Add("DOCUMENTO", typeof(string));
                Columns.Add("DATAEFETIVA", typeof(DateTime));
                Columns.Add("CODHISTORICO", typeof(decimal));
                Columns.Add("HISTCOMPLEMENTAR", typeof(string));
                Columns.Add("VALOR", typeof(decimal));
                Columns.Add("CONFIRMADO", typeof(string));
                Columns.Add("CONCILIADO", typeof(string));
                Columns.Add("CODTPDESPESA", typeof(string));
                Columns.Add("CODTPRECEITA", typeof(string));
                Columns.Add("CCUSTOFINANCEIRO", typeof(decimal));
                Columns.Add("LINHA", typeof(string));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder below returns the typed row. The row stays
            /// detached until it is added to the table.
            /// </summary>
            public ITGSOLICITACAODET1Row NewITGSOLICITACAODET1Row() { return (ITGSOLICITACAODET1Row)NewRow(); }

            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each row from
            /// NewITGSOLICITACAODET1Row can be added only once.
            /// </summary>
            public void AddITGSOLICITACAODET1Row(ITGSOLICITACAODET1Row row) { Rows.Add(row); }

            /// <summary>
            /// This override makes NewRow, and every row created for this table, return an
            /// ITGSOLICITACAODET1Row instead of a plain DataRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET1Row(builder); }
        }

        public class ITGSOLICITACAODET1Row : DataRow
        {
            /// <summary>
            /// The constructor is internal, so rows can only be created through the table.
            /// </summary>
            internal ITGSOLICITACAODET1Row(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter casts the stored value directly, so reading a column that still holds
            /// DBNull throws InvalidCastException. Only three columns offer null checks below.
            /// </summary>
            public decimal IDSOLICITACAO { get { return (decimal)this["IDSOLICITACAO"]; } set { this["IDSOLICITACAO"] = value; } }
            public decimal IDCAIXA { get { return (decimal)this["IDCAIXA"]; } set { this["IDCAIXA"] = value; } }
            public decimal IDPRODUTO { get { return (decimal)this["IDPRODUTO"]; } set { this["IDPRODUTO"] = value; } }
            public decimal NUMEROLINHA { get { return (decimal)this["NUMEROLINHA"]; } set { this["NUMEROLINHA"] = value; } }
            public decimal BANCO { get { return (decimal)this["BANCO"]; } set { this["BANCO"] = value; } }
            public decimal AGENCIA { get { return (decimal)this["AGENCIA"]; } set { this["AGENCIA"] = value; } }
            public string CONTA { get { return (string)this["CONTA"]; } set { this["CONTA"] = value; } }
            public DateTime DATA { get { return (DateTime)this["DATA"]; } set { this["DATA"] = value; } }
            public string DOCUMENTO { get { return (string)this["DOCUMENTO"]; } set { this["DOCUMENTO"] = value; } }
            public DateTime DATAEFETIVA { get { return (DateTime)this["DATAEFETIVA"]; } set { this["DATAEFETIVA"] = value; } }
            public decimal CODHISTORICO { get { return (decimal)this["CODHISTORICO"]; } set { this["CODHISTORICO"] = value; } }
            public string HISTCOMPLEMENTAR { get { return (string)this["HISTCOMPLEMENTAR"]; } set { this["HISTCOMPLEMENTAR"] = value; } }
            public decimal VALOR { get { return (decimal)this["VALOR"]; } set { this["VALOR"] = value; } }
            public string CONFIRMADO { get { return (string)this["CONFIRMADO"]; } set { this["CONFIRMADO"] = value; } }
            public string CONCILIADO { get { return (string)this["CONCILIADO"]; } set { this["CONCILIADO"] = value; } }
            public string CODTPDESPESA { get { return (string)this["CODTPDESPESA"]; } set { this["CODTPDESPESA"] = value; } }
            public string CODTPRECEITA { get { return (string)this["CODTPRECEITA"]; } set { this["CODTPRECEITA"] = value; } }
            public decimal CCUSTOFINANCEIRO { get { return (decimal)this["CCUSTOFINANCEIRO"]; } set { this["CCUSTOFINANCEIRO"] = value; } }
            public string LINHA { get { return (string)this["LINHA"]; } set { this["LINHA"] = value; } }

            /// <summary>
            /// Call these checks before reading the three optional columns. CCUSTOFINANCEIRO has no
            /// method to set it to null, but a row never given that value already holds DBNull.
            /// </summary>
            public bool IsCODTPDESPESANull() { return IsNull("CODTPDESPESA"); }
            public bool IsCODTPRECEITANull() { return IsNull("CODTPRECEITA"); }
            public bool IsCCUSTOFINANCEIRONull() { return IsNull("CCUSTOFINANCEIRO"); }
            public void SetCODTPDESPESANull() { this["CODTPDESPESA"] = DBNull.Value; }
            public void SetCODTPRECEITANull() { this["CODTPRECEITA"] = DBNull.Value; }
        }
    }
}
