namespace CeaseFireLibrary
{
    /// <summary>The head office API's answer to FMSEmailCredentialAPI: the SMTP server and the account to send with.</summary>
    public class CFFMSEmailCredentialAPI_Data
    {
        public CFFMSEmailCredential Data { get; set; }
    }

    public class CFFMSEmailCredential
    {
        public string SMTP { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
