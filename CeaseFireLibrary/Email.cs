namespace CeaseFireLibrary
{
    /// <summary>A mail to send through an SMTP server: the server, its port, the subject, the HTML body and the recipients.</summary>
    public class Email
    {
        public Email(string server, int port, string subject)
        {
            Server = server;
            Port = port;
            Subject = subject;
        }

        public string Server { get; set; }
        public int Port { get; set; }
        public string Subject { get; set; }
        public string MailBody { get; set; }
        /// <summary>Recipients, several separated by commas or semicolons.</summary>
        public string To { get; set; }
    }
}
