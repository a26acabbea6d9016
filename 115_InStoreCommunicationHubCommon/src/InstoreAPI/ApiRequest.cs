/*
 * Request payload that carries a message and a correlation Guid, plus the request id and query
 * parameters from the base.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class ApiRequest : BasePayload
{
    public string Message { get; set; }
    public Guid CorrelationId { get; set; }
    
    public ApiRequest(string requestId, string message, Guid correlationId) : base(requestId)
    {
        Message = message;
        CorrelationId = correlationId;
    }
}
