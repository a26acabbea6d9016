/*
 * Base for request payloads: a request id, plus a query parameter map that starts empty so entries
 * can be added directly.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public abstract class BasePayload
{
    public string RequestId { get; set; }
    public Dictionary<string, string> QueryParameters { get; set; } = new();
    
    public BasePayload(string requestId)
    {
        RequestId = requestId;
    }
}
