// Stand-in for the Oracle client: the command hands its SQL, unchanged, to SQLite. DateTime
// values are bound as "yyyy-MM-dd HH:mm:ss" text, the form in which the stand-in stores dates.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    public sealed class OracleCommand
    {
        private readonly SqliteCommand comando = new SqliteCommand();

        public OracleCommand()
        {
            Parameters = new OracleParameterCollection(comando.Parameters);
        }

        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }
        public OracleParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return Preparar().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Preparar().ExecuteScalar();
        }

        public IDataReader ExecuteReader()
        {
            return Preparar().ExecuteReader();
        }

        private SqliteCommand Preparar()
        {
            comando.Connection = Connection.conexao;
            comando.Transaction = Transaction == null ? null : Transaction.transacao;
            comando.CommandType = CommandType;
            comando.CommandText = CommandText;
            return comando;
        }
    }

    public sealed class OracleParameterCollection
    {
        private readonly SqliteParameterCollection parametros;

        internal OracleParameterCollection(SqliteParameterCollection parametros)
        {
            this.parametros = parametros;
        }

        /// <summary>
        /// Returns nothing, unlike System.Data.OracleClient, whose AddWithValue returns the
        /// OracleParameter it adds; READ.Pesquisar makes no use of that result.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            if (value is DateTime)
                value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            parametros.AddWithValue(parameterName, value);
        }
    }
}
