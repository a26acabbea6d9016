/*
 * HTTP methods the REST transport maps onto HttpMethod.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum OrderStatusEventHttpVerb
    {
        HttpGet,
        HttpPost,
        HttpPut
    }
}
