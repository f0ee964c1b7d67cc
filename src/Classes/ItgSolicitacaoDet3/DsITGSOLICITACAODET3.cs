/*
 * Declares two tables for ITGSOLICITACAODET3. The first is a plain one-column DataTable holding
 * the solicitation id that ITGSOLICITACAODET3.Gravar inserts. The second is a typed query table
 * that GetItgSolicitacaoDet3 fills with file lines, and its override turns the rows into
 * ITGSOLICITACAODET3_CONSULTARow so the lines can be read through typed properties.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet3
{
    /// <summary>
    /// Tabelas tipadas do layout 3: o registro da solicitação e as linhas do arquivo.
    /// </summary>
    public class DsITGSOLICITACAODET3
    {
        public class ITGSOLICITACAODET3DataTable : DataTable
        {
            public ITGSOLICITACAODET3DataTable()
            {
                TableName = "ITGSOLICITACAODET3";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
            }

            /// <summary>
            /// Rows.Add with a single value fills columns by position, so the id lands in
            /// IDSOLICITACAO only while that column stays first.
            /// </summary>
            public void AddITGSOLICITACAODET3Row(decimal IDSOLICITACAO) { Rows.Add(IDSOLICITACAO); }
        }

        /// <summary>
        /// Linhas do arquivo que o banco preparou para a solicitação.
        /// </summary>
        public class ITGSOLICITACAODET3_CONSULTADataTable : TypedTableBase<ITGSOLICITACAODET3_CONSULTARow>
        {
            public ITGSOLICITACAODET3_CONSULTADataTable()
            {
                TableName = "ITGSOLICITACAODET3_CONSULTA";
                Columns.Add("SEQLINHA", typeof(decimal));
                Columns.Add("DATAARQUIVO", typeof(DateTime));
                Columns.Add("LINHA", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET3_CONSULTARow(builder); }
        }

        public class ITGSOLICITACAODET3_CONSULTARow : DataRow
        {
            internal ITGSOLICITACAODET3_CONSULTARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Getters cast without null checks, so a DBNull value throws InvalidCastException.
            /// </summary>
            public decimal SEQLINHA { get { return (decimal)this["SEQLINHA"]; } set { this["SEQLINHA"] = value; } }
            public DateTime DATAARQUIVO { get { return (DateTime)this["DATAARQUIVO"]; } set { this["DATAARQUIVO"] = value; } }
            public string LINHA { get { return (string)this["LINHA"]; } set { this["LINHA"] = value; } }
        }
    }
}
