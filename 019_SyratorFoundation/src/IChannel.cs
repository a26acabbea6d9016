/*
 * Lets service proxies send requests and manage event subscriptions by service Guid;
 * ClientConnection implements it and maps each Guid to the server's instance byte.
 */
using System;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation
{
    public interface IChannel : IDisposable
    {
        Guid ClientInstanceId { get; }
        T InvokeRequest<T>(Guid serviceId, ushort requestId, IRequestData requestData, int timeout) where T : ISerialize, new();
        void InvokeRequest(Guid serviceId, ushort requestId, IRequestData requestData, int timeout);
        void RaiseEvent(byte eventId, EventTarget target, IEventData eventData);
        void SubscribeAllEvents(Guid serviceId, bool add);
        void SubscribeEvent(Guid serviceId, byte eventId, bool add);
    }
}
