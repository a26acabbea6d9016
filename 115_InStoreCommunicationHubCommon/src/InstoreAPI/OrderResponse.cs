/*
 * Response data that holds an order id and is written with the Type discriminator.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class OrderResponse : DataEnvelope
{
    public string OrderId { get; set; }
}
