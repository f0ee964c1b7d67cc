/*
 * Defines the typed table for ITGSOLICITACAO, with ten columns, and a row class that has a typed
 * getter and setter for every column. Every getter casts directly, so a DBNull value throws
 * InvalidCastException; IsNull helpers exist only for DESCERRO and PARAMETRO.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacao
{
    /// <summary>
    /// Tabela tipada das solicitações de integração.
    /// </summary>
    public class DsITGSOLICITACAO
    {
        public class ITGSOLICITACAODataTable : TypedTableBase<ITGSOLICITACAORow>
        {
            public ITGSOLICITACAODataTable()
            {
                TableName = "ITGSOLICITACAO";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
                Columns.Add("IDLAYOUT", typeof(decimal));
                Columns.Add("IDUSUARIO", typeof(decimal));
                Columns.Add("DATAINICIAL", typeof(DateTime));
                Columns.Add("DATAFINAL", typeof(DateTime));
                Columns.Add("DATAREGISTRO", typeof(DateTime));
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("DATASITUACAO", typeof(DateTime));
                Columns.Add("DESCERRO", typeof(string));
                Columns.Add("PARAMETRO", typeof(string));
            }

            public ITGSOLICITACAORow this[int index] { get { return (ITGSOLICITACAORow)Rows[index]; } }

            /// <summary>
            /// Returns a detached row whose columns start as DBNull, so reading any typed property
            /// before setting it throws InvalidCastException.
            /// </summary>
            public ITGSOLICITACAORow NewITGSOLICITACAORow() { return (ITGSOLICITACAORow)NewRow(); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAORow(builder); }
        }

        public class ITGSOLICITACAORow : DataRow
        {
            internal ITGSOLICITACAORow(DataRowBuilder builder) : base(builder) { }

            public decimal IDSOLICITACAO { get { return (decimal)this["IDSOLICITACAO"]; } set { this["IDSOLICITACAO"] = value; } }
            /// <summary>
            /// IDLAYOUT is decimal, so comparing it with DominioIT.DomTipoLayoutSolicitacao needs
            /// an explicit cast, for example (decimal)DomTipoLayoutSolicitacao.COBRANCA_ITAU, which
            /// is 5.
            /// </summary>
            public decimal IDLAYOUT { get { return (decimal)this["IDLAYOUT"]; } set { this["IDLAYOUT"] = value; } }
            public decimal IDUSUARIO { get { return (decimal)this["IDUSUARIO"]; } set { this["IDUSUARIO"] = value; } }
            public DateTime DATAINICIAL { get { return (DateTime)this["DATAINICIAL"]; } set { this["DATAINICIAL"] = value; } }
            public DateTime DATAFINAL { get { return (DateTime)this["DATAFINAL"]; } set { this["DATAFINAL"] = value; } }
            public DateTime DATAREGISTRO { get { return (DateTime)this["DATAREGISTRO"]; } set { this["DATAREGISTRO"] = value; } }
            public decimal SITUACAO { get { return (decimal)this["SITUACAO"]; } set { this["SITUACAO"] = value; } }
            public DateTime DATASITUACAO { get { return (DateTime)this["DATASITUACAO"]; } set { this["DATASITUACAO"] = value; } }
            /// <summary>
            /// Check IsDESCERRONull before reading this, because the getter casts straight to
            /// string.
            /// </summary>
            public string DESCERRO { get { return (string)this["DESCERRO"]; } set { this["DESCERRO"] = value; } }
            public string PARAMETRO { get { return (string)this["PARAMETRO"]; } set { this["PARAMETRO"] = value; } }

            /// <summary>
            /// These two helpers are the only null checks on this row; the date and id columns have
            /// none.
            /// </summary>
            public bool IsDESCERRONull() { return IsNull("DESCERRO"); }
            public bool IsPARAMETRONull() { return IsNull("PARAMETRO"); }
        }
    }
}
