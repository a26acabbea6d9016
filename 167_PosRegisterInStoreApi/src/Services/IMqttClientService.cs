/*
 * Contract for an MQTT client: start, stop, subscribe to a topic, and publish text messages with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pos.Register.InStoreApi.Services
{
    public interface IMqttClientService
    {
        Task PublishMessageAsync(string topic, string message, CancellationToken token);
        Task StartAsync();
        Task StopAsync();
        Task SubscribeToTopicAsync(string topic);
    }
}
