/*
 * Registry of streaming clients per event type. AddClient returns the Guid that is later passed to
 * RemoveClient, and messages are sent either by event type or by topic string.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace InStore.CommunicationHub.Services
{
    public interface INotificationService
    {
        Guid AddClient(ServerEventType eventType, HttpResponse response);
        void RemoveClient(ServerEventType eventType, Guid clientId);
        Task SendNotification(ServerEventType eventType, string message);
        Task SendNotification(string topic, string message);
    }
}
