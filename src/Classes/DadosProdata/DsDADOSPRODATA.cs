/*
 * Defines five typed tables: VENDAPRODATA, SESSOES, COLETACABECALHO, COLETADETALHE and
 * COLETADETALHEITEM. Each constructor fixes the table name and column set, and each
 * NewRowFromBuilder override makes the table create its own row class, which exposes typed getters
 * and setters over some of its columns. None of these tables defines an indexer, so rows are
 * reached through Rows and cast to the row class. The last three tables repeat the columns TP_ID,
 * DP_ID, CDE_ID, CSE_ID and COL_ID, and the last two also share CTM_SRVID.
 */
using System;
using System.Data;

namespace Integrador_Maker.Classes.DadosProdata
{
    /// <summary>
    /// Tabelas tipadas das consultas de DADOSPRODATA na bilhetagem.
    /// </summary>
    public class DsDADOSPRODATA
    {
        /// <summary>
        /// Eight columns; IDLOCATION is the only one without a typed property on VENDAPRODATARow.
        /// </summary>
        public class VENDAPRODATADataTable : TypedTableBase<VENDAPRODATARow>
        {
            public VENDAPRODATADataTable()
            {
                TableName = "VENDAPRODATA";
                Columns.Add("IDCAIXA", typeof(decimal));
                Columns.Add("IDPRODUTO", typeof(decimal));
                Columns.Add("PRODUTO", typeof(string));
                // DATAREF holds a DateTime while the ids and VALORVENDA are decimal; the typed
                // getters below cast to exactly these types.
                Columns.Add("DATAREF", typeof(DateTime));
                Columns.Add("CAIXA", typeof(string));
                Columns.Add("IDLOCATION", typeof(decimal));
                Columns.Add("VALORVENDA", typeof(decimal));
                Columns.Add("TIPOINTEGRACAO", typeof(decimal));
            }

            /// <summary>
            /// Without this override NewRow would create plain DataRow objects, and every cast to
            /// VENDAPRODATARow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new VENDAPRODATARow(builder); }
        }

        public class VENDAPRODATARow : DataRow
        {
            /// <summary>
            /// The constructor is internal, so rows are created only through the table, which
            /// supplies the builder.
            /// </summary>
            internal VENDAPRODATARow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter casts the stored value directly; a DBNull in that column throws
            /// InvalidCastException, and no IsNull helpers are defined in this file.
            /// </summary>
            public decimal IDCAIXA { get { return (decimal)this["IDCAIXA"]; } set { this["IDCAIXA"] = value; } }
            public decimal IDPRODUTO { get { return (decimal)this["IDPRODUTO"]; } set { this["IDPRODUTO"] = value; } }
            public string PRODUTO { get { return (string)this["PRODUTO"]; } set { this["PRODUTO"] = value; } }
            public DateTime DATAREF { get { return (DateTime)this["DATAREF"]; } set { this["DATAREF"] = value; } }
            public string CAIXA { get { return (string)this["CAIXA"]; } set { this["CAIXA"] = value; } }
            public decimal VALORVENDA { get { return (decimal)this["VALORVENDA"]; } set { this["VALORVENDA"] = value; } }
            /// <summary>
            /// TIPOINTEGRACAO is decimal here, the same type as the TIPOINTEGRACAO column of
            /// ITGCAIXADataTable, so the two can be compared directly.
            /// </summary>
            public decimal TIPOINTEGRACAO { get { return (decimal)this["TIPOINTEGRACAO"]; } set { this["TIPOINTEGRACAO"] = value; } }
        }

        /// <summary>
        /// Four columns; IDCAIXA and IDLOCATION have no typed property and are read through the row
        /// indexer by name.
        /// </summary>
        public class SESSOESDataTable : TypedTableBase<SESSOESRow>
        {
            public SESSOESDataTable()
            {
                TableName = "SESSOES";
                Columns.Add("IDCAIXA", typeof(decimal));
                Columns.Add("IDLOCATION", typeof(decimal));
                Columns.Add("CAIXA", typeof(string));
                Columns.Add("DATAABERTURA", typeof(DateTime));
            }

            /// <summary>
            /// Makes NewRow return SESSOESRow, which casts of rows taken from Rows depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SESSOESRow(builder); }
        }

        public class SESSOESRow : DataRow
        {
            internal SESSOESRow(DataRowBuilder builder) : base(builder) { }

            public string CAIXA { get { return (string)this["CAIXA"]; } set { this["CAIXA"] = value; } }
            /// <summary>
            /// DATAABERTURA is read as a DateTime; a DBNull value throws on this cast.
            /// </summary>
            public DateTime DATAABERTURA { get { return (DateTime)this["DATAABERTURA"]; } set { this["DATAABERTURA"] = value; } }
        }

        /// <summary>
        /// Sixteen columns; CODDEPARTAMENTO, CODEMPRESACOL and NUMOPERADOR are the three without
        /// typed properties on COLETACABECALHORow.
        /// </summary>
        public class COLETACABECALHODataTable : TypedTableBase<COLETACABECALHORow>
        {
            public COLETACABECALHODataTable()
            {
                TableName = "COLETACABECALHO";
                Columns.Add("TP_ID", typeof(decimal));
                Columns.Add("DP_ID", typeof(decimal));
                Columns.Add("CDE_ID", typeof(decimal));
                Columns.Add("CSE_ID", typeof(decimal));
                Columns.Add("COL_ID", typeof(decimal));
                Columns.Add("CODCAIXA", typeof(decimal));
                Columns.Add("CODEMPRESA", typeof(decimal));
                Columns.Add("CODDEPARTAMENTO", typeof(decimal));
                Columns.Add("CODSESSAO", typeof(decimal));
                Columns.Add("NUMCOLETA", typeof(decimal));
                Columns.Add("DATA", typeof(DateTime));
                Columns.Add("CODEMPRESACOL", typeof(decimal));
                Columns.Add("MATRICULA", typeof(decimal));
                // NUMOPERADOR is the only text column in this table; every other column is decimal
                // except DATA.
                Columns.Add("NUMOPERADOR", typeof(string));
                Columns.Add("FUNCAOOPERADOR", typeof(decimal));
                Columns.Add("QTDESERVICO", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COLETACABECALHORow(builder); }
        }

        public class COLETACABECALHORow : DataRow
        {
            internal COLETACABECALHORow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The five id properties carry the same names and decimal type as in COLETADETALHERow
            /// and COLETADETALHEITEMRow, so a header row's values can be compared with detail and
            /// item rows directly.
            /// </summary>
            public decimal TP_ID { get { return (decimal)this["TP_ID"]; } set { this["TP_ID"] = value; } }
            public decimal DP_ID { get { return (decimal)this["DP_ID"]; } set { this["DP_ID"] = value; } }
            public decimal CDE_ID { get { return (decimal)this["CDE_ID"]; } set { this["CDE_ID"] = value; } }
            public decimal CSE_ID { get { return (decimal)this["CSE_ID"]; } set { this["CSE_ID"] = value; } }
            public decimal COL_ID { get { return (decimal)this["COL_ID"]; } set { this["COL_ID"] = value; } }
            public decimal CODCAIXA { get { return (decimal)this["CODCAIXA"]; } set { this["CODCAIXA"] = value; } }
            public decimal CODEMPRESA { get { return (decimal)this["CODEMPRESA"]; } set { this["CODEMPRESA"] = value; } }
            public decimal CODSESSAO { get { return (decimal)this["CODSESSAO"]; } set { this["CODSESSAO"] = value; } }
            public decimal NUMCOLETA { get { return (decimal)this["NUMCOLETA"]; } set { this["NUMCOLETA"] = value; } }
            public DateTime DATA { get { return (DateTime)this["DATA"]; } set { this["DATA"] = value; } }
            public decimal MATRICULA { get { return (decimal)this["MATRICULA"]; } set { this["MATRICULA"] = value; } }
            public decimal FUNCAOOPERADOR { get { return (decimal)this["FUNCAOOPERADOR"]; } set { this["FUNCAOOPERADOR"] = value; } }
            public decimal QTDESERVICO { get { return (decimal)this["QTDESERVICO"]; } set { this["QTDESERVICO"] = value; } }
        }

        /// <summary>
        /// Fifteen columns, all with typed properties on COLETADETALHERow; CTM_SRVID is added to
        /// the five shared ids as a sixth column that COLETADETALHEITEM also has.
        /// </summary>
        public class COLETADETALHEDataTable : TypedTableBase<COLETADETALHERow>
        {
            public COLETADETALHEDataTable()
            {
                TableName = "COLETADETALHE";
                Columns.Add("TP_ID", typeof(decimal));
                Columns.Add("DP_ID", typeof(decimal));
                Columns.Add("CDE_ID", typeof(decimal));
                Columns.Add("CSE_ID", typeof(decimal));
                Columns.Add("COL_ID", typeof(decimal));
                Columns.Add("CTM_SRVID", typeof(decimal));
                Columns.Add("NUMSERVICO", typeof(decimal));
                Columns.Add("CARRO", typeof(decimal));
                Columns.Add("LINHA", typeof(decimal));
                // DATAHORAINICIO and DATAHORAFIM are the only DateTime columns of this table.
                Columns.Add("DATAHORAINICIO", typeof(DateTime));
                Columns.Add("DATAHORAFIM", typeof(DateTime));
                Columns.Add("TURNO", typeof(decimal));
                Columns.Add("TOTALBOTOEIRA", typeof(decimal));
                Columns.Add("TOTALDINHEIRO", typeof(decimal));
                Columns.Add("QUANTIDADESTATISTICAL", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COLETADETALHERow(builder); }
        }

        public class COLETADETALHERow : DataRow
        {
            internal COLETADETALHERow(DataRowBuilder builder) : base(builder) { }

            public decimal TP_ID { get { return (decimal)this["TP_ID"]; } set { this["TP_ID"] = value; } }
            public decimal DP_ID { get { return (decimal)this["DP_ID"]; } set { this["DP_ID"] = value; } }
            public decimal CDE_ID { get { return (decimal)this["CDE_ID"]; } set { this["CDE_ID"] = value; } }
            public decimal CSE_ID { get { return (decimal)this["CSE_ID"]; } set { this["CSE_ID"] = value; } }
            public decimal COL_ID { get { return (decimal)this["COL_ID"]; } set { this["COL_ID"] = value; } }
            public decimal CTM_SRVID { get { return (decimal)this["CTM_SRVID"]; } set { this["CTM_SRVID"] = value; } }
            public decimal NUMSERVICO { get { return (decimal)this["NUMSERVICO"]; } set { this["NUMSERVICO"] = value; } }
            public decimal CARRO { get { return (decimal)this["CARRO"]; } set { this["CARRO"] = value; } }
            public decimal LINHA { get { return (decimal)this["LINHA"]; } set { this["LINHA"] = value; } }
            /// <summary>
            /// Both time getters throw InvalidCastException when their column holds DBNull, so a
            /// detail row without an end time cannot be read through DATAHORAFIM.
            /// </summary>
            public DateTime DATAHORAINICIO { get { return (DateTime)this["DATAHORAINICIO"]; } set { this["DATAHORAINICIO"] = value; } }
            public DateTime DATAHORAFIM { get { return (DateTime)this["DATAHORAFIM"]; } set { this["DATAHORAFIM"] = value; } }
            public decimal TURNO { get { return (decimal)this["TURNO"]; } set { this["TURNO"] = value; } }
            public decimal TOTALBOTOEIRA { get { return (decimal)this["TOTALBOTOEIRA"]; } set { this["TOTALBOTOEIRA"] = value; } }
            public decimal TOTALDINHEIRO { get { return (decimal)this["TOTALDINHEIRO"]; } set { this["TOTALDINHEIRO"] = value; } }
            public decimal QUANTIDADESTATISTICAL { get { return (decimal)this["QUANTIDADESTATISTICAL"]; } set { this["QUANTIDADESTATISTICAL"] = value; } }
        }

        /// <summary>
        /// Nine columns: the six ids shared with COLETADETALHE plus NUMCONTSTATISTICO,
        /// VALORPASSAGEM and QTDEPASSAGEM.
        /// </summary>
        public class COLETADETALHEITEMDataTable : TypedTableBase<COLETADETALHEITEMRow>
        {
            public COLETADETALHEITEMDataTable()
            {
                TableName = "COLETADETALHEITEM";
                Columns.Add("TP_ID", typeof(decimal));
                Columns.Add("DP_ID", typeof(decimal));
                Columns.Add("CDE_ID", typeof(decimal));
                Columns.Add("CSE_ID", typeof(decimal));
                Columns.Add("COL_ID", typeof(decimal));
                Columns.Add("CTM_SRVID", typeof(decimal));
                Columns.Add("NUMCONTSTATISTICO", typeof(decimal));
                Columns.Add("VALORPASSAGEM", typeof(decimal));
                Columns.Add("QTDEPASSAGEM", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COLETADETALHEITEMRow(builder); }
        }

        /// <summary>
        /// Exposes typed properties only for its three own columns; the six shared id columns are
        /// read through the row indexer by name.
        /// </summary>
        public class COLETADETALHEITEMRow : DataRow
        {
            internal COLETADETALHEITEMRow(DataRowBuilder builder) : base(builder) { }

            public decimal NUMCONTSTATISTICO { get { return (decimal)this["NUMCONTSTATISTICO"]; } set { this["NUMCONTSTATISTICO"] = value; } }
            public decimal VALORPASSAGEM { get { return (decimal)this["VALORPASSAGEM"]; } set { this["VALORPASSAGEM"] = value; } }
            /// <summary>
            /// Like VALORPASSAGEM, QTDEPASSAGEM is decimal, so multiplying the two, for example
            /// 4.50 by 3 giving 13.50, stays in decimal arithmetic.
            /// </summary>
            public decimal QTDEPASSAGEM { get { return (decimal)this["QTDEPASSAGEM"]; } set { this["QTDEPASSAGEM"] = value; } }
        }
    }
}
