/*
 * Holds the token and Base64 salt that the authorize attribute checks on hub calls.
 */
namespace InStore.SignalR
{
    public class HubMethodParameterBase
    {
        public string InStoreHubClientToken { get; set; }

        public string InStoreHubClientSalt { get; set; }
    }
}
