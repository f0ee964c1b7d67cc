/*
 * Defines four typed tables: HISTORICO, CONTA, PLANOCONTABIL and PLANOCONTABILHISTORICO. Each
 * table sets its name and columns in its constructor, overrides NewRowFromBuilder so that every
 * new row is its own row class, and offers an indexer that casts Rows to that class. The row
 * classes expose typed properties for only some columns; the rest are read through the DataRow
 * indexer by column name.
 */
using System;
using System.Data;

namespace Integrador_Maker.Classes.DadosGlobus
{
    /// <summary>
    /// Tabelas tipadas das consultas de DADOSGLOBUS no ERP.
    /// </summary>
    public class DsDADOSGLOBUS
    {
        public class HISTORICODataTable : TypedTableBase<HISTORICORow>
        {
            public HISTORICODataTable()
            {
                // CODIGOEMPRESA, CODIGOFL and CODHISTOBCO have no typed property on HISTORICORow
                // and are read through the row indexer by these exact names.
                TableName = "HISTORICO";
                Columns.Add("CODIGOEMPRESA", typeof(decimal));
                Columns.Add("CODIGOFL", typeof(decimal));
                Columns.Add("CODHISTOBCO", typeof(decimal));
                Columns.Add("TIPOHISTORICO", typeof(string));
                Columns.Add("CODTPDESPESA", typeof(string));
                Columns.Add("CODTPRECEITA", typeof(string));
            }

            /// <summary>
            /// An index outside 0 to Rows.Count - 1 throws; the cast holds because
            /// NewRowFromBuilder makes every row a HISTORICORow.
            /// </summary>
            public HISTORICORow this[int index] { get { return (HISTORICORow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new HISTORICORow(builder); }
        }

        public class HISTORICORow : DataRow
        {
            internal HISTORICORow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A DBNull TIPOHISTORICO makes this cast throw InvalidCastException, and unlike the
            /// two columns below it has no IsNull helper.
            /// </summary>
            public string TIPOHISTORICO { get { return (string)this["TIPOHISTORICO"]; } set { this["TIPOHISTORICO"] = value; } }
            public string CODTPDESPESA { get { return (string)this["CODTPDESPESA"]; } set { this["CODTPDESPESA"] = value; } }
            public string CODTPRECEITA { get { return (string)this["CODTPRECEITA"]; } set { this["CODTPRECEITA"] = value; } }

            /// <summary>
            /// Check this before reading CODTPDESPESA, since that getter casts without a null test.
            /// </summary>
            public bool IsCODTPDESPESANull() { return IsNull("CODTPDESPESA"); }
            public bool IsCODTPRECEITANull() { return IsNull("CODTPRECEITA"); }
        }

        public class CONTADataTable : TypedTableBase<CONTARow>
        {
            public CONTADataTable()
            {
                TableName = "CONTA";
                Columns.Add("CODBANCO", typeof(decimal));
                Columns.Add("CODAGENCIA", typeof(decimal));
                Columns.Add("CODCONTABCO", typeof(string));
                Columns.Add("NOMECONTABCO", typeof(string));
            }

            public CONTARow this[int index] { get { return (CONTARow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CONTARow(builder); }
        }

        public class CONTARow : DataRow
        {
            /// <summary>
            /// CONTARow adds no typed properties; CODBANCO, CODAGENCIA, CODCONTABCO and
            /// NOMECONTABCO are read through the row indexer.
            /// </summary>
            internal CONTARow(DataRowBuilder builder) : base(builder) { }
        }

        public class PLANOCONTABILDataTable : TypedTableBase<PLANOCONTABILRow>
        {
            public PLANOCONTABILDataTable()
            {
                TableName = "PLANOCONTABIL";
                Columns.Add("CODIGOEMPRESA", typeof(decimal));
                Columns.Add("CODIGOFL", typeof(decimal));
                Columns.Add("NROPLANO", typeof(decimal));
            }

            public PLANOCONTABILRow this[int index] { get { return (PLANOCONTABILRow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PLANOCONTABILRow(builder); }
        }

        public class PLANOCONTABILRow : DataRow
        {
            internal PLANOCONTABILRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Casts straight to decimal, so a row whose NROPLANO is DBNull throws here.
            /// </summary>
            public decimal NROPLANO { get { return (decimal)this["NROPLANO"]; } set { this["NROPLANO"] = value; } }
        }

        public class PLANOCONTABILHISTORICODataTable : TypedTableBase<PLANOCONTABILHISTORICORow>
        {
            public PLANOCONTABILHISTORICODataTable()
            {
                TableName = "PLANOCONTABILHISTORICO";
                Columns.Add("CODIGOEMPRESA", typeof(decimal));
                Columns.Add("CODIGOFL", typeof(decimal));
                Columns.Add("CODHISTOBCO", typeof(decimal));
                Columns.Add("NROPLANO", typeof(decimal));
                // CODCONTACTB is the only text column; the other four are decimals.
                Columns.Add("CODCONTACTB", typeof(string));
            }

            public PLANOCONTABILHISTORICORow this[int index] { get { return (PLANOCONTABILHISTORICORow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PLANOCONTABILHISTORICORow(builder); }
        }

        public class PLANOCONTABILHISTORICORow : DataRow
        {
            /// <summary>
            /// Like CONTARow, this row exposes no typed properties, so CODCONTACTB and the key
            /// columns are read by name.
            /// </summary>
            internal PLANOCONTABILHISTORICORow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
