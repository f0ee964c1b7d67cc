/*
 * Defines a typed table and row for ITGSOLICITACAODET2 records with eight columns. The
 * NewRowFromBuilder override makes the table's rows ITGSOLICITACAODET2Row instances, whose
 * properties read and write the columns by name. Rows come from NewITGSOLICITACAODET2Row, are
 * filled and then added with AddITGSOLICITACAODET2Row, and ITGSOLICITACAODET2.Gravar inserts the
 * whole table.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet2
{
    /// <summary>
    /// Tabela tipada dos arquivos de coleta do layout 2.
    /// </summary>
    public class DsITGSOLICITACAODET2
    {
        public class ITGSOLICITACAODET2DataTable : TypedTableBase<ITGSOLICITACAODET2Row>
        {
            public ITGSOLICITACAODET2DataTable()
            {
                TableName = "ITGSOLICITACAODET2";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
                Columns.Add("IDCAIXACOL", typeof(decimal));
                Columns.Add("CODSESSAO", typeof(decimal));
                Columns.Add("NUMEROCOLETA", typeof(decimal));
                Columns.Add("DATACOLETA", typeof(DateTime));
                Columns.Add("MATRICULA", typeof(decimal));
                Columns.Add("QTDESERVICO", typeof(decimal));
                Columns.Add("ARQUIVO", typeof(string));
            }

            /// <summary>
            /// The cast is valid because of the override below. The new row stays detached until it
            /// is added.
            /// </summary>
            public ITGSOLICITACAODET2Row NewITGSOLICITACAODET2Row() { return (ITGSOLICITACAODET2Row)NewRow(); }

            /// <summary>
            /// Rows.Add throws if the row already belongs to a table.
            /// </summary>
            public void AddITGSOLICITACAODET2Row(ITGSOLICITACAODET2Row row) { Rows.Add(row); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET2Row(builder); }
        }

        public class ITGSOLICITACAODET2Row : DataRow
        {
            internal ITGSOLICITACAODET2Row(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Getters cast directly and this row has no null checks. Every column must be set
            /// before it is read, or the read throws InvalidCastException.
            /// </summary>
            public decimal IDSOLICITACAO { get { return (decimal)this["IDSOLICITACAO"]; } set { this["IDSOLICITACAO"] = value; } }
            public decimal IDCAIXACOL { get { return (decimal)this["IDCAIXACOL"]; } set { this["IDCAIXACOL"] = value; } }
            public decimal CODSESSAO { get { return (decimal)this["CODSESSAO"]; } set { this["CODSESSAO"] = value; } }
            public decimal NUMEROCOLETA { get { return (decimal)this["NUMEROCOLETA"]; } set { this["NUMEROCOLETA"] = value; } }
            public DateTime DATACOLETA { get { return (DateTime)this["DATACOLETA"]; } set { this["DATACOLETA"] = value; } }
            public decimal MATRICULA { get { return (decimal)this["MATRICULA"]; } set { this["MATRICULA"] = value; } }
            public decimal QTDESERVICO { get { return (decimal)this["QTDESERVICO"]; } set { this["QTDESERVICO"] = value; } }
            public string ARQUIVO { get { return (string)this["ARQUIVO"]; } set { this["ARQUIVO"] = value; } }
        }
    }
}
