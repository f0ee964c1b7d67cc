/*
 * Builds a MailMessage and an SmtpClient in the constructor. EnviarEmail sends the message and
 * then disposes both objects, so each instance sends exactly one message.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Utils.Classes
{
    /// <summary>
    /// Monta e envia uma mensagem pelo servidor SMTP informado. Cópia e anexos nulos são ignorados.
    /// </summary>
    public class EmailHelper
    {
        private readonly MailMessage mensagem;
        private readonly SmtpClient cliente;

        public EmailHelper(string de, string nomeRemetente, string para, string copia, string assunto, string corpo, bool html, MailPriority prioridade,
            string smtp, string login, string senha, int porta, bool ssl, List<Attachment> anexos)
        {
            mensagem = new MailMessage();
            mensagem.From = new MailAddress(de, nomeRemetente);
            // To.Add and CC.Add accept a comma-separated list of addresses in a single string.
            mensagem.To.Add(para);
            if (!string.IsNullOrEmpty(copia)) { mensagem.CC.Add(copia); }
            mensagem.Subject = assunto;
            mensagem.Body = corpo;
            mensagem.IsBodyHtml = html;
            mensagem.Priority = prioridade;
            if (anexos != null)
            {
                // The attachments are disposed together with the message after sending, which
                // closes the caller's attachment streams.
                foreach (Attachment anexo in anexos) { mensagem.Attachments.Add(anexo); }
            }

            cliente = new SmtpClient(smtp, porta);
            cliente.EnableSsl = ssl;
            cliente.Credentials = new NetworkCredential(login, senha);
        }

        public void EnviarEmail()
        {
            // Both objects are disposed even if Send throws. A second call on the same instance
            // therefore fails.
            using (cliente)
            using (mensagem)
            {
                cliente.Send(mensagem);
            }
        }
    }
}
