/*
 * Request that holds a single string payload key, null by default.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class PayloadReferenceRequest
    {
        public string PayloadKey { get; set; }
    }
}
