using System;
using System.Net;
using System.Net.Mail;

namespace CeaseFireLibrary
{
    public static class EmailManager
    {
        /// <summary>Sends the mail as HTML through its SMTP server, signed in with the given user, who is also the sender.</summary>
        public static void SendMail(Email mail, string userName, string password)
        {
            using (MailMessage message = new MailMessage())
            using (SmtpClient client = new SmtpClient(mail.Server, mail.Port))
            {
                message.From = new MailAddress(userName);
                foreach (string to in mail.To.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    message.To.Add(to.Trim());
                message.Subject = mail.Subject;
                message.Body = mail.MailBody;
                message.IsBodyHtml = true;
                client.Credentials = new NetworkCredential(userName, password);
                client.Send(message);
            }
        }
    }
}
