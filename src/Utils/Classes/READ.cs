using System;
using System.Data;
using System.Data.OracleClient;
using System.Globalization;
using System.Text;

namespace Utils.Classes
{
    /// <summary>
    /// Consulta genérica: monta o SELECT a partir das partes recebidas e dos campos de pesquisa
    /// preenchidos, passa os valores como parâmetros e carrega o resultado na tabela tipada.
    /// </summary>
    public class READ
    {
        #region "Domínios"

        /// <summary>
        /// Tipo do valor de pesquisa.
        /// </summary>
        public enum DomTipoCampo
        {
            Numero,
            Texto,
            tpData
        }

        /// <summary>
        /// Comparação do campo com o valor. Entre usa ValorPesquisa e ValorPesquisaFinal.
        /// </summary>
        public enum DomTipoPesq
        {
            Igual,
            Maior_Igual,
            Menor_Igual,
            Entre
        }

        public class DomCampoPesquisa
        {
            /// <summary>
            /// Quantidade de campos de pesquisa (E02 = 2 campos).
            /// </summary>
            public enum Configuracao
            {
                E02 = 2,
                E03 = 3,
                E04 = 4
            }

            /// <summary>
            /// Posição do campo em ListaCampos.
            /// </summary>
            public enum Campos
            {
                Campo01,
                Campo02,
                Campo03,
                Campo04
            }
        }

        #endregion "Domínios"

        #region "Campos de pesquisa"

        public struct CampoPesquisa
        {
            public string NomeCampo { get; set; }
            public string NomeParametro { get; set; }
            public DomTipoCampo TipoCampo { get; set; }
            public DomTipoPesq TipoPesquisa { get; set; }
            public string ValorPesquisa { get; set; }
            public string ValorPesquisaFinal { get; set; }
        }

        public class CamposPesq2
        {
            public CampoPesquisa[] ListaCampos;

            public CamposPesq2(int quantidade)
            {
                ListaCampos = new CampoPesquisa[quantidade];
            }
        }

        #endregion "Campos de pesquisa"

        #region "Metodos"

        /// <summary>
        /// Executa SELECT select FROM from WHERE (um filtro por campo com valor, unidos por AND,
        /// seguidos do texto where) ORDER BY orderBy e preenche a tabela, coluna a coluna pelo nome.
        /// Campos sem valor ficam de fora da pesquisa.
        /// </summary>
        public static void Pesquisar(DataTable tabela, string from, CamposPesq2 campos, string select, string orderBy, string where, string connectionString)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionString))
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = cnx;
                    cmd.CommandType = CommandType.Text;

                    StringBuilder filtro = new StringBuilder();
                    foreach (CampoPesquisa campo in campos.ListaCampos)
                    {
                        if (string.IsNullOrEmpty(campo.ValorPesquisa)) continue;
                        if (filtro.Length > 0) filtro.Append(" AND ");
                        filtro.Append(campo.NomeCampo);
                        switch (campo.TipoPesquisa)
                        {
                            case DomTipoPesq.Maior_Igual:
                                filtro.Append(" >= :" + campo.NomeParametro);
                                break;
                            case DomTipoPesq.Menor_Igual:
                                filtro.Append(" <= :" + campo.NomeParametro);
                                break;
                            case DomTipoPesq.Entre:
                                filtro.Append(" BETWEEN :" + campo.NomeParametro + " AND :" + campo.NomeParametro + "Final");
                                cmd.Parameters.AddWithValue(campo.NomeParametro + "Final", Valor(campo.TipoCampo, campo.ValorPesquisaFinal));
                                break;
                            default:
                                filtro.Append(" = :" + campo.NomeParametro);
                                break;
                        }
                        cmd.Parameters.AddWithValue(campo.NomeParametro, Valor(campo.TipoCampo, campo.ValorPesquisa));
                    }
                    if (!string.IsNullOrWhiteSpace(where))
                    {
                        if (filtro.Length > 0) filtro.Append(" AND ");
                        filtro.Append(where);
                    }

                    cmd.CommandText = "SELECT " + select + " FROM " + from +
                        (filtro.Length > 0 ? " WHERE " + filtro.ToString() : string.Empty) +
                        (string.IsNullOrWhiteSpace(orderBy) ? string.Empty : " ORDER BY " + orderBy);

                    cnx.Open();
                    using (IDataReader leitor = cmd.ExecuteReader())
                    {
                        while (leitor.Read())
                        {
                            DataRow linha = tabela.NewRow();
                            for (int i = 0; i < leitor.FieldCount; i++)
                            {
                                DataColumn coluna = tabela.Columns[leitor.GetName(i)];
                                if (coluna != null && !leitor.IsDBNull(i))
                                    linha[coluna] = Convert.ChangeType(leitor.GetValue(i), coluna.DataType, CultureInfo.InvariantCulture);
                            }
                            tabela.Rows.Add(linha);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Converte o texto do valor de pesquisa para o tipo do campo. Datas chegam como
        /// DateTime.ToString() dos chamadores.
        /// </summary>
        private static object Valor(DomTipoCampo tipoCampo, string valor)
        {
            switch (tipoCampo)
            {
                case DomTipoCampo.Numero:
                    return decimal.Parse(valor);
                case DomTipoCampo.tpData:
                    return DateTime.Parse(valor);
                default:
                    return valor;
            }
        }

        #endregion "Metodos"
    }
}
