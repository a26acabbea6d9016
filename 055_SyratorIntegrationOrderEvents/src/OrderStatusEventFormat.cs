/*
 * Payload formats a generic integration can be configured for.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum OrderStatusEventFormat
    {
        Json,
        Xml
    }
}
