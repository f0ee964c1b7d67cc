/*
 * Declares two tables for ITGSOLICITACAODET4. The first is a plain one-column DataTable holding
 * the solicitation id that ITGSOLICITACAODET4.Gravar inserts. The second is a typed query table
 * that GetItgSolicitacaoDet4 fills with file lines, and its override turns the rows into
 * ITGSOLICITACAODET4_CONSULTARow so the lines can be read through typed properties.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet4
{
    /// <summary>
    /// Tabelas tipadas do layout 4: o registro da solicitação e as linhas do arquivo.
    /// </summary>
    public class DsITGSOLICITACAODET4
    {
        public class ITGSOLICITACAODET4DataTable : DataTable
        {
            public ITGSOLICITACAODET4DataTable()
            {
                TableName = "ITGSOLICITACAODET4";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
            }

            /// <summary>
            /// Rows.Add with a single value fills columns by position, so the id lands in
            /// IDSOLICITACAO only while that column stays first.
            /// </summary>
            public void AddITGSOLICITACAODET4Row(decimal IDSOLICITACAO) { Rows.Add(IDSOLICITACAO); }
        }

        /// <summary>
        /// Linhas do arquivo que o banco preparou para a solicitação.
        /// </summary>
        public class ITGSOLICITACAODET4_CONSULTADataTable : TypedTableBase<ITGSOLICITACAODET4_CONSULTARow>
        {
            public ITGSOLICITACAODET4_CONSULTADataTable()
            {
                TableName = "ITGSOLICITACAODET4_CONSULTA";
                Columns.Add("SEQLINHA", typeof(decimal));
                Columns.Add("DATAARQUIVO", typeof(DateTime));
                Columns.Add("LINHA", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET4_CONSULTARow(builder); }
        }

        public class ITGSOLICITACAODET4_CONSULTARow : DataRow
        {
            internal ITGSOLICITACAODET4_CONSULTARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Getters cast without null checks, so a DBNull value throws InvalidCastException.
            /// </summary>
            public decimal SEQLINHA { get { return (decimal)this["SEQLINHA"]; } set { this["SEQLINHA"] = value; } }
            public DateTime DATAARQUIVO { get { return (DateTime)this["DATAARQUIVO"]; } set { this["DATAARQUIVO"] = value; } }
            public string LINHA { get { return (string)this["LINHA"]; } set { this["LINHA"] = value; } }
        }
    }
}
