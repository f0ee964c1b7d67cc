/*
 * Runs the built service as a separate mono-service process inside a private temporary folder. The
 * folder holds a copied executable, an editable config and SQLite databases built from the
 * repository's SQL scripts. Tests first call Ajustar and queue requests with Solicitar or Inserir,
 * then call Iniciar, which writes the config and waits for the service to log its start. They then
 * poll the databases with Situacao, Valor and DescErro. The lock file created by mono-service ties
 * these steps together. Iniciar waits for it, Parar reads the pid from it, and Dispose stops the
 * service only while it exists.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace Integrador.Tests
{
    /// <summary>
    /// One test's work folder: the built service with its own copy of the config (short
    /// intervaloExecucao) and fresh stand-in databases, started and stopped as users do it.
    /// </summary>
    internal sealed class Servico : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so no two tests share databases, log folder or lock file.
        /// </summary>
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "integrador-" + Guid.NewGuid().ToString("N"));
        private readonly XDocument config;

        public Servico()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string raiz = bin;
            while (!File.Exists(Path.Combine(raiz, "db", "integrador.sql"))) raiz = Path.GetDirectoryName(raiz);
            Directory.CreateDirectory(Pasta);
            File.Copy(Path.Combine(bin, "Integrador.exe"), Path.Combine(Pasta, "Integrador.exe"));
            File.Copy(Path.Combine(bin, "OracleClient.dll"), Path.Combine(Pasta, "OracleClient.dll"));
            config = XDocument.Load(Path.Combine(bin, "Integrador.exe.config"));
            Ajustar("intervaloExecucao", "1000");
            // The integrador database comes from db/integrador.sql, while globus and prodata come
            // from stubs/db. Each becomes a name.db file in Pasta when first opened.
            foreach (string[] banco in new[] { new[] { "integrador", "db" }, new[] { "globus", "stubs/db" }, new[] { "prodata", "stubs/db" } })
            {
                using (SqliteConnection cnx = Abrir(banco[0]))
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(raiz, banco[1], banco[0] + ".sql")), cnx))
                    cmd.ExecuteNonQuery();
            }
        }

        private string Lock { get { return Path.Combine(Pasta, "integrador.lock"); } }

        /// <summary>Sets an appSettings key of this folder's config (before Iniciar).</summary>
        public void Ajustar(string chave, string valor)
        {
            // First throws if the config has no add element with that key, so only existing
            // appSettings keys can be changed.
            config.Descendants("add").First(a => (string)a.Attribute("key") == chave).SetAttributeValue("value", valor);
        }

        public void Iniciar()
        {
            // The config is written only here, so Ajustar calls made after Iniciar do not reach
            // the running service.
            config.Save(Path.Combine(Pasta, "Integrador.exe.config"));
            // -d sets the working directory to Pasta and -l names the lock file that holds the
            // service's pid.
            ProcessStartInfo inicio = new ProcessStartInfo("mono-service", "-d:" + Pasta + " -l:" + Lock + " " + Path.Combine(Pasta, "Integrador.exe"));
            inicio.UseShellExecute = false;
            // Event log entries go to files under Pasta/log, which Log reads back.
            inicio.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Pasta, "log");
            using (Process processo = Process.Start(inicio)) processo.WaitForExit();
            // The launcher is waited for, but readiness is judged by the lock file plus an entry
            // mentioning the service name. Error entries contain that name too.
            Esperar(() => File.Exists(Lock) && Log().Contains("serviço VTManager.Integrador"), "the start entry");
        }

        /// <summary>kill of the service's pid, as users stop it; waits until the process is gone.</summary>
        public void Parar()
        {
            using (Process kill = Process.Start("kill", File.ReadAllText(Lock).Trim())) kill.WaitForExit();
            Esperar(() => !File.Exists(Lock));
        }

        /// <summary>All event log entries written so far.</summary>
        public string Log()
        {
            string pasta = Path.Combine(Pasta, "log");
            // Files are ordered by last write time and joined with newlines. With no log folder
            // yet the result is empty.
            return Directory.Exists(pasta)
                ? string.Join("\n", Directory.GetFiles(pasta, "*.log", SearchOption.AllDirectories).OrderBy(f => File.GetLastWriteTimeUtc(f)).Select(File.ReadAllText))
                : string.Empty;
        }

        public static void Esperar(Func<bool> condicao, string oQue = "condition")
        {
            // Polls every 100 ms up to 600 times, about a minute. The final check after the loop
            // lets a condition that turns true at the last moment still pass.
            for (int i = 0; i < 600 && !condicao(); i++) Thread.Sleep(100);
            Assert.True(condicao(), "timed out waiting for " + oQue);
        }

        /// <summary>Inserts one row, values in column order and bound as parameters.</summary>
        public void Inserir(string banco, string tabela, params object[] valores)
        {
            // With three values this builds "INSERT INTO t VALUES (:p0, :p1, :p2)", so the values
            // must match the table's column order.
            Executar(banco, "INSERT INTO " + tabela + " VALUES (" + string.Join(", ", valores.Select((v, i) => ":p" + i)) + ")", valores);
        }

        public void Executar(string banco, string sql, params object[] valores)
        {
            using (SqliteConnection cnx = Abrir(banco))
                Comando(cnx, sql, valores).ExecuteNonQuery();
        }

        public object Valor(string banco, string sql, params object[] valores)
        {
            using (SqliteConnection cnx = Abrir(banco))
                return Comando(cnx, sql, valores).ExecuteScalar();
        }

        /// <summary>Queues a request in situation 1 with its ITGPROCESSAMENTO row.</summary>
        public void Solicitar(int id, int layout, string dataInicial, string dataFinal, string parametro = null)
        {
            Inserir("integrador", "ITGSOLICITACAO", id, layout, 1, dataInicial, dataFinal, DateTime.Now, 1, null, null, parametro);
            Inserir("integrador", "ITGPROCESSAMENTO", id, id);
        }

        /// <summary>
        /// Waits for the request to end and its queue row to be removed; returns its situation.
        /// </summary>
        public int Situacao(int id)
        {
            // A situation above 2 marks the end of the request. Waiting for the queue row to be
            // removed as well means the service has finished with the request before its final
            // situation is read.
            Esperar(() => Convert.ToInt32(Valor("integrador", "SELECT SITUACAO FROM ITGSOLICITACAO WHERE IDSOLICITACAO = :p0", id)) > 2, "request " + id + " to end");
            Esperar(() => Convert.ToInt32(Valor("integrador", "SELECT COUNT(*) FROM ITGPROCESSAMENTO WHERE IDSOLICITACAO = :p0", id)) == 0, "queue row of request " + id + " to be removed");
            return Convert.ToInt32(Valor("integrador", "SELECT SITUACAO FROM ITGSOLICITACAO WHERE IDSOLICITACAO = :p0", id));
        }

        public string DescErro(int id)
        {
            // The as cast turns a DBNull column into null.
            return Valor("integrador", "SELECT DESCERRO FROM ITGSOLICITACAO WHERE IDSOLICITACAO = :p0", id) as string;
        }

        private SqliteConnection Abrir(string banco)
        {
            SqliteConnection cnx = new SqliteConnection("Data Source=" + Path.Combine(Pasta, banco + ".db"));
            cnx.Open();
            return cnx;
        }

        private static SqliteCommand Comando(SqliteConnection cnx, string sql, object[] valores)
        {
            SqliteCommand cmd = new SqliteCommand(sql, cnx);
            for (int i = 0; i < valores.Length; i++)
                cmd.Parameters.AddWithValue(":p" + i, valores[i] is DateTime ? ((DateTime)valores[i]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : valores[i] ?? DBNull.Value);
            return cmd;
        }

        public void Dispose()
        {
            // Parar reads the pid from the lock file, so it runs only while that file exists. The
            // folder is deleted recursively afterwards.
            if (File.Exists(Lock)) Parar();
            Directory.Delete(Pasta, true);
        }
    }
}
