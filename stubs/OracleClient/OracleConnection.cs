// Stand-in for the Oracle client: the connection opens the SQLite file named by "Data Source"
// (through Mono.Data.Sqlite) and adds the Oracle functions that the service's SQL uses.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection conexao;

        static OracleConnection()
        {
            SqliteFunction.RegisterFunction(typeof(FuncaoTrunc));
            SqliteFunction.RegisterFunction(typeof(FuncaoToDate));
            SqliteFunction.RegisterFunction(typeof(FuncaoLpad));
        }

        public OracleConnection(string connectionString)
        {
            conexao = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            conexao.Open();
        }

        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(conexao.BeginTransaction());
        }

        public void Dispose()
        {
            conexao.Dispose();
        }
    }

    public sealed class OracleTransaction
    {
        internal readonly SqliteTransaction transacao;

        internal OracleTransaction(SqliteTransaction transacao)
        {
            this.transacao = transacao;
        }

        public void Commit()
        {
            transacao.Commit();
        }

        public void Rollback()
        {
            transacao.Rollback();
        }
    }
}
