/*
 * Defines a typed table for PARAMETRO rows with seven columns. The row class exposes only
 * VALORPARAMETRO as a property, so the other columns must be read by column name on the DataRow.
 */
using System;
using System.Data;

namespace Configuracoes.Classes.Parametro
{
    /// <summary>
    /// Tabela tipada dos parâmetros do sistema, com a sigla do módulo.
    /// </summary>
    public class DsPARAMETRO
    {
        public class PARAMETRODataTable : TypedTableBase<PARAMETRORow>
        {
            public PARAMETRODataTable()
            {
                TableName = "PARAMETRO";
                Columns.Add("IDEMPRESA", typeof(decimal));
                Columns.Add("SIGLA", typeof(string));
                Columns.Add("IDPARAMETRO", typeof(decimal));
                Columns.Add("GRUPOPARAMETRO", typeof(string));
                Columns.Add("NOMEPARAMETRO", typeof(string));
                Columns.Add("VALORPARAMETRO", typeof(string));
                Columns.Add("ANO", typeof(decimal));
            }

            /// <summary>
            /// Returns typed rows by position. An index outside 0 to Rows.Count - 1 throws
            /// IndexOutOfRangeException.
            /// </summary>
            public PARAMETRORow this[int index] { get { return (PARAMETRORow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PARAMETRORow(builder); }
        }

        public class PARAMETRORow : DataRow
        {
            internal PARAMETRORow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Reading a DBNull value throws InvalidCastException.
            /// </summary>
            public string VALORPARAMETRO { get { return (string)this["VALORPARAMETRO"]; } set { this["VALORPARAMETRO"] = value; } }
        }
    }
}
