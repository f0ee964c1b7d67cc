/*
 * Defines the typed table for ITGCAIXA, with eleven columns whose names match the column list that
 * ITGCAIXA.GetItgCaixa selects, and a row class with typed accessors. NewRowFromBuilder makes the
 * table create ITGCAIXARow objects, which the indexer and GetItgCaixaFindByIDCAIXA then rely on.
 */
using System;
using System.Data;

namespace Integrador.Classes.ItgCaixa
{
    /// <summary>
    /// Tabela tipada dos caixas cadastrados no módulo integrador.
    /// </summary>
    public class DsITGCAIXA
    {
        public class ITGCAIXADataTable : TypedTableBase<ITGCAIXARow>
        {
            public ITGCAIXADataTable()
            {
                TableName = "ITGCAIXA";
                Columns.Add("IDCAIXA", typeof(decimal));
                Columns.Add("DESCRICAO", typeof(string));
                Columns.Add("IDINTEGRACAO", typeof(decimal));
                Columns.Add("TIPOINTEGRACAO", typeof(decimal));
                Columns.Add("SITUACAO", typeof(decimal));
                // The six code columns from CODEMPRESA onward are strings, while the ids,
                // TIPOINTEGRACAO and SITUACAO are decimal.
                Columns.Add("CODEMPRESA", typeof(string));
                Columns.Add("CODFILIAL", typeof(string));
                Columns.Add("CODBANCO", typeof(string));
                Columns.Add("CODAGENCIA", typeof(string));
                Columns.Add("CODCONTA", typeof(string));
                Columns.Add("CODCENTROCUSTO", typeof(string));
            }

            /// <summary>
            /// An index outside 0 to Rows.Count - 1 throws; GetItgCaixaFindByIDCAIXA checks
            /// Rows.Count before reading index 0.
            /// </summary>
            public ITGCAIXARow this[int index] { get { return (ITGCAIXARow)Rows[index]; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ITGCAIXARow(builder); }
        }

        public class ITGCAIXARow : DataRow
        {
            internal ITGCAIXARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Every getter casts directly, so a DBNull value throws InvalidCastException;
            /// TIPOINTEGRACAO and SITUACAO have no typed property and are read through the row
            /// indexer.
            /// </summary>
            public decimal IDCAIXA { get { return (decimal)this["IDCAIXA"]; } set { this["IDCAIXA"] = value; } }
            public string DESCRICAO { get { return (string)this["DESCRICAO"]; } set { this["DESCRICAO"] = value; } }
            public decimal IDINTEGRACAO { get { return (decimal)this["IDINTEGRACAO"]; } set { this["IDINTEGRACAO"] = value; } }
            public string CODEMPRESA { get { return (string)this["CODEMPRESA"]; } set { this["CODEMPRESA"] = value; } }
            public string CODFILIAL { get { return (string)this["CODFILIAL"]; } set { this["CODFILIAL"] = value; } }
            public string CODBANCO { get { return (string)this["CODBANCO"]; } set { this["CODBANCO"] = value; } }
            public string CODAGENCIA { get { return (string)this["CODAGENCIA"]; } set { this["CODAGENCIA"] = value; } }
            public string CODCONTA { get { return (string)this["CODCONTA"]; } set { this["CODCONTA"] = value; } }
            public string CODCENTROCUSTO { get { return (string)this["CODCENTROCUSTO"]; } set { this["CODCENTROCUSTO"] = value; } }
        }
    }
}
