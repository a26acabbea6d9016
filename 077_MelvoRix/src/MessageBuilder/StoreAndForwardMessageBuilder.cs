/*
 * Data shapes for a store-and-forward reply: the host's response with its comm and HTTP status
 * codes held as strings, then wrapped together with additional info for JSON.
 */
namespace MelvoRix.MessageBuilder
{
    #region RESPONSE

    public class StoreAndForwardResponse
    {
        public ServiceProvider.HostApiManager.HostApiBase.HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    public class StoreAndForwardJsonResponse
    {
        public StoreAndForwardResponse StoreAndForwardResponse { get; set; }

        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion
}
