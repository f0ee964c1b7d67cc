/*
 * Declares two tables for ITGSOLICITACAODET6. The first is a plain one-column DataTable holding
 * the solicitation id that ITGSOLICITACAODET6.Gravar inserts. The second is a typed query table
 * that GetItgSolicitacaoDet6 fills with file lines, and its override turns the rows into
 * ITGSOLICITACAODET6_CONSULTARow so the lines can be read through typed properties.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgSolicitacaoDet6
{
    /// <summary>
    /// Tabelas tipadas do layout 6: o registro da solicitação e as linhas do arquivo.
    /// </summary>
    public class DsITGSOLICITACAODET6
    {
        public class ITGSOLICITACAODET6DataTable : DataTable
        {
            public ITGSOLICITACAODET6DataTable()
            {
                TableName = "ITGSOLICITACAODET6";
                Columns.Add("IDSOLICITACAO", typeof(decimal));
            }

            /// <summary>
            /// Rows.Add with a single value fills columns by position, so the id lands in
            /// IDSOLICITACAO only while that column stays first.
            /// </summary>
            public void AddITGSOLICITACAODET6Row(decimal IDSOLICITACAO) { Rows.Add(IDSOLICITACAO); }
        }

        /// <summary>
        /// Linhas do arquivo que o banco preparou para a solicitação.
        /// </summary>
        public class ITGSOLICITACAODET6_CONSULTADataTable : TypedTableBase<ITGSOLICITACAODET6_CONSULTARow>
        {
            public ITGSOLICITACAODET6_CONSULTADataTable()
            {
                TableName = "ITGSOLICITACAODET6_CONSULTA";
                Columns.Add("SEQLINHA", typeof(decimal));
                Columns.Add("DATAARQUIVO", typeof(DateTime));
                Columns.Add("LINHA", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGSOLICITACAODET6_CONSULTARow(builder); }
        }

        public class ITGSOLICITACAODET6_CONSULTARow : DataRow
        {
            internal ITGSOLICITACAODET6_CONSULTARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Getters cast without null checks, so a DBNull value throws InvalidCastException.
            /// </summary>
            public decimal SEQLINHA { get { return (decimal)this["SEQLINHA"]; } set { this["SEQLINHA"] = value; } }
            public DateTime DATAARQUIVO { get { return (DateTime)this["DATAARQUIVO"]; } set { this["DATAARQUIVO"] = value; } }
            public string LINHA { get { return (string)this["LINHA"]; } set { this["LINHA"] = value; } }
        }
    }
}
