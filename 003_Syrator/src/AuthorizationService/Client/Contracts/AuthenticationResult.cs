namespace Syrator.AuthorizationService.Client.Contracts
{
    /// <summary>
    /// The token issued to an authenticated client, with the client's public key.
    /// </summary>
    public class AuthenticationResult
    {
        public RsaPublicKey PublicKey { get; set; }

        public string SecurityToken { get; set; }
    }
}
