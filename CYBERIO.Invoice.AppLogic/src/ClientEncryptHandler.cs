using System.Net.Http;

namespace CYBERIO.Invoice.MessageHandler
{
    /// <summary>
    /// The message handler every request goes through. No key or scheme for encrypting the body
    /// is part of this code, so requests and responses pass unchanged.
    /// </summary>
    public class ClientEncryptHandler : DelegatingHandler
    {
        public ClientEncryptHandler() : base(new HttpClientHandler())
        {
        }
    }
}
