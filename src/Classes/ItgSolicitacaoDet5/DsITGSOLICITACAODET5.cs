/*
 * Declares two tables for ITGSOLICITACAODET5. The first is a plain one-column DataTable holding
 * the solicitation id that ITGSOLICITACAODET5.Gravar inserts. The second is a typed query table
 * that GetItgSolicitacaoDet5 fills with file lines, which, unlike the other layouts, also carry
 * SEQRETORNO. Its override turns the rows into ITGSOLICITACAODET5_CONSULTARow for typed reading.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet5
{
    /// <summary>
    /// Tabelas tipadas do layout 5: o registro da solicitação e as linhas do arquivo.
    /// </summary>
    public class DsITGSOLICITACAODET5
    {
        public class ITGSOLICITACAODET5DataTable : DataTable
        {
            public ITGSOLICITACAODET5DataTable()
            {
                TableName = "ITGSOLICITACAODET5";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
            }

            /// <summary>
            /// Rows.Add with a single value fills columns by position, so the id lands in
            /// IDSOLICITACAO only while that column stays first.
            /// </summary>
            public void AddITGSOLICITACAODET5Row(decimal IDSOLICITACAO) { Rows.Add(IDSOLICITACAO); }
        }

        /// <summary>
        /// Linhas do arquivo que o banco preparou para a solicitação.
        /// </summary>
        public class ITGSOLICITACAODET5_CONSULTADataTable : TypedTableBase<ITGSOLICITACAODET5_CONSULTARow>
        {
            public ITGSOLICITACAODET5_CONSULTADataTable()
            {
                TableName = "ITGSOLICITACAODET5_CONSULTA";
                Columns.Add("SEQLINHA", typeof(decimal));
                Columns.Add("DATAARQUIVO", typeof(DateTime));
                Columns.Add("LINHA", typeof(string));
                // SEQRETORNO is the first sort key in GetItgSolicitacaoDet5, ahead of SEQLINHA.
                Columns.Add("SEQRETORNO", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET5_CONSULTARow(builder); }
        }

        public class ITGSOLICITACAODET5_CONSULTARow : DataRow
        {
            internal ITGSOLICITACAODET5_CONSULTARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Getters cast without null checks, so a DBNull value throws InvalidCastException.
            /// </summary>
            public decimal SEQLINHA { get { return (decimal)this["SEQLINHA"]; } set { this["SEQLINHA"] = value; } }
            public DateTime DATAARQUIVO { get { return (DateTime)this["DATAARQUIVO"]; } set { this["DATAARQUIVO"] = value; } }
            public string LINHA { get { return (string)this["LINHA"]; } set { this["LINHA"] = value; } }
            public decimal SEQRETORNO { get { return (decimal)this["SEQRETORNO"]; } set { this["SEQRETORNO"] = value; } }
        }
    }
}
