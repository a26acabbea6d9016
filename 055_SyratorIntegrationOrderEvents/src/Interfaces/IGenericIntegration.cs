/*
 * Declares the transport contract: deliver one already-serialized payload string.
 */
namespace Syrator.Integration.OrderEvents.Interfaces
{
    public interface IGenericIntegration
    {
        void SendEvent(string payload);
    }
}
