/*
 * Base class for several responses here, holding a payload key string and a DataDoesNotExist flag
 * that is false by default.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class PayloadReferenceResponse
    {
        public bool DataDoesNotExist { get; set; }
        public string PayloadKey { get; set; }
    }
}
