/*
 * An in-process client with no transport, so host code can send requests and receive events
 * through MessageRouter as if it were a connected peer. It reports a zero heartbeat and no
 * security, treats Receive and Terminate as no-ops, and rejects securing and group changes. Events
 * routed to it are raised through EventReceived instead of being written to a wire.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation.Connections;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;
using Event = Syrator.Foundation.Messages.Event;
using Request = Syrator.Foundation.Messages.Request;

namespace Syrator.Foundation.Hosting
{
    public class VirtualClient : IClient, IMessageSource
    {
        /// <summary>
        /// The single group from BeginSession; IMessageSource.GroupIds wraps it in a new set on
        /// every read.
        /// </summary>
        private Guid _groupId;

        private readonly Guid _id;

        private bool _isDisconnected;

        internal event EventHandler<EventReceivedEventArgs> EventReceived;

        internal VirtualClient()
        {
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Zero means no heartbeat; the inactivity scan also only looks at Client instances.
        /// </summary>
        public int HeartbeatInterval => 0;

        /// <summary>
        /// message source id
        /// </summary>
        public Guid Id => _id;

        public Guid? ConnectedClientId { get; private set; }

        public bool IsDisconnected => _isDisconnected;

        public SecurityMode SecurityMode => SecurityMode.None;

        public void BeginSecureAfterSend(Action<IClient, bool> callback)
        {
            throw new NotSupportedException();
        }

        public void BeginSession(BeginSessionClientInfo clientInfo)
        {
            _groupId = clientInfo.GroupId;
            ConnectedClientId = clientInfo.ClientInstanceId;
        }

        /// <summary>
        /// Only sets the flag; BeginSession does not clear it again.
        /// </summary>
        public void EndSession()
        {
            _isDisconnected = true;
        }

        internal void InvokeEvent(Event evt)
        {
            RaiseEventReceived(evt);
        }

        /// <summary>
        /// Attaches a reader over the request's data, routes the request through MessageRouter with
        /// the given timeout, then releases that reader. If the reply carries data, a new reader
        /// over it is attached to the reply and is not released here, so the caller can still read
        /// it.
        /// </summary>
        internal Reply InvokeRequest(Request request, int timeout)
        {
            IRequestData requestData = request.RequestData;
            IReader reader = null;
            if (requestData != null)
            {
                reader = BufferManager.AcquireReader(requestData.Buffer, requestData.Length);
                request.DataReader = reader;
            }

            // Setting this client as the source lets the router treat the call like one from a
            // connected peer.
            request.Source = this;
            var reply = MessageRouter.InvokeRequest(request, timeout);

            if (reader != null)
            {
                BufferManager.Release(reader);
            }

            var replyData = reply.ReplyData;
            if (replyData != null)
            {
                reader = BufferManager.AcquireReader(replyData.Buffer, replyData.Length);
                reply.DataReader = reader;
            }

            return reply;
        }

        private void RaiseEventReceived(Event evt)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a NullReferenceException.
            var handler = EventReceived;
            if (handler != null)
            {
                var eventReceivedEventArgs = new EventReceivedEventArgs(evt.SourceId, evt.EventId, evt.DataReader);
                handler(this, eventReceivedEventArgs);
            }
        }

        /// <summary>
        /// Always reports success, since there is no transport to read from.
        /// </summary>
        public bool Receive(bool autoContinue)
        {
            return true;
        }

        public void SetGroupIds(IEnumerable<Guid> groupIds)
        {
            throw new NotSupportedException();
        }

        public void Terminate()
        { }

        /// <summary>
        /// IMessageSource
        /// </summary>
        HashSet<Guid> IMessageSource.GroupIds => new HashSet<Guid> { _groupId };

        /// <summary>
        /// IMessageSource
        /// </summary>
        Guid IMessageSource.Id => _id;

        /// <summary>
        /// IMessageSource
        /// </summary>
        string IMessageSource.Name => "Virtual";
    }
}
