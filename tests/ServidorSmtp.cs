/*
 * A minimal SMTP server on loopback that tests can point the service's mail settings at. A
 * background thread accepts connections one after another and answers each command with a fixed
 * reply. For each DATA block it stores the RCPT lines seen before it, followed by the headers and
 * the body. Mensagens hands out a snapshot under the same lock the thread uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Integrador.Tests
{
    /// <summary>
    /// A small SMTP listener on this machine: accepts every message and keeps its recipients,
    /// headers and body (base64 bodies decoded).
    /// </summary>
    internal sealed class ServidorSmtp : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which Porta reports after Start.
        /// </summary>
        private readonly TcpListener ouvinte = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> mensagens = new List<string>();

        public ServidorSmtp()
        {
            ouvinte.Start();
            // A background thread does not keep the test process alive.
            new Thread(Atender) { IsBackground = true }.Start();
        }

        public int Porta { get { return ((IPEndPoint)ouvinte.LocalEndpoint).Port; } }

        public string[] Mensagens { get { lock (mensagens) return mensagens.ToArray(); } }

        private void Atender()
        {
            // Clients are served one at a time. Stopping the listener in Dispose makes
            // AcceptTcpClient throw, and that exception ends the loop.
            try
            {
                while (true)
                    using (TcpClient cliente = ouvinte.AcceptTcpClient())
                        Conversar(new StreamReader(cliente.GetStream(), Encoding.ASCII), new StreamWriter(cliente.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" });
            }
            catch (Exception) { }
        }

        private void Conversar(StreamReader leitor, StreamWriter escritor)
        {
            StringBuilder mensagem = new StringBuilder();
            escritor.WriteLine("220 localhost");
            string linha;
            while ((linha = leitor.ReadLine()) != null)
            {
                if (linha.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                {
                    escritor.WriteLine("354 end with .");
                    StringBuilder dados = new StringBuilder();
                    while ((linha = leitor.ReadLine()) != null && linha != ".") dados.Append(linha).Append('\n');
                    string texto = dados.ToString();
                    // The first blank line splits headers from body. For a base64 body, the
                    // newlines are removed and the decoded bytes are read as UTF-8, leaving the
                    // headers as they were.
                    int corpo = texto.IndexOf("\n\n", StringComparison.Ordinal);
                    if (corpo > 0 && texto.Substring(0, corpo).Contains("Content-Transfer-Encoding: base64"))
                        texto = texto.Substring(0, corpo) + "\n\n" + Encoding.UTF8.GetString(Convert.FromBase64String(texto.Substring(corpo).Replace("\n", "")));
                    // The stored text is the RCPT lines followed by the message. The buffer is
                    // cleared so the next message on the same connection starts without
                    // recipients.
                    lock (mensagens) mensagens.Add(mensagem + texto);
                    mensagem.Clear();
                    escritor.WriteLine("250 OK");
                }
                else if (linha.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                {
                    escritor.WriteLine("221 bye");
                    return;
                }
                else
                {
                    // Only RCPT lines are kept. HELO, MAIL and every other command just get 250.
                    if (linha.StartsWith("RCPT", StringComparison.OrdinalIgnoreCase)) mensagem.Append(linha).Append('\n');
                    escritor.WriteLine("250 OK");
                }
            }
        }

        public void Dispose()
        {
            ouvinte.Stop();
        }
    }
}
