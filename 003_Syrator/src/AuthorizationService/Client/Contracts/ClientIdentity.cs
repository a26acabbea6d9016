namespace Syrator.AuthorizationService.Client.Contracts
{
    /// <summary>
    /// An authorization record of the authorization service, addressed by its client ID.
    /// </summary>
    public class ClientIdentity
    {
        public string ClientId { get; set; }
    }
}
