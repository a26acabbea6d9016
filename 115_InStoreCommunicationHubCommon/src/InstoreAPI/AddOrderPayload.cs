/*
 * Request payload that carries an order string along with the inherited request id.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class AddOrderPayload : BasePayload
{
    public string Order { get; set; }

    public AddOrderPayload(string requestId, string order) : base(requestId)
    {
        Order = order;
    }
}
