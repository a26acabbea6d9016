/*
 * Keeps interprocess messages in one list behind a single lock. Producers append messages, and
 * consumers take the earliest-added message of a requested type. Enqueue appends the message and
 * then raises MessageReceived while still holding the lock. Handlers can call Dequeue or IsEmpty
 * on the same thread because a C# lock is reentrant. An exception from adding or from a handler is
 * logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.Models
{
    internal class InterprocessMessageQueue : IInterprocessMessageQueue
    {
        private readonly object _lockObject = new object();

        private readonly List<InterprocessMessage> _messageQueue = new List<InterprocessMessage>();
        private readonly ILogger<InterprocessMessageQueue> _logger;

        public event EventHandler MessageReceived;

        public InterprocessMessageQueue(ILogger<InterprocessMessageQueue> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc/>
        public TValue DequeueInterprocessMessage<TValue>()
            where TValue : InterprocessMessage
        {
            // OfType matches the runtime type, so a request for a base type also returns derived
            // messages. Scanning in list order yields the earliest-added match, or null when none
            // match.
            lock (this._lockObject)
            {
                var message = this._messageQueue
                    .OfType<TValue>()
                    .FirstOrDefault();

                if (message != null)
                {
                    // Remove takes out the first occurrence only. On null nothing is removed and
                    // null is returned.
                    _ = this._messageQueue.Remove(message);
                }

                return message;
            }
        }

        /// <inheritdoc/>
        public void EnqueueInterprocessMessage(InterprocessMessage message)
        {
            lock (this._lockObject)
            {
                try
                {
                    this._messageQueue.Add(message);
                    // The event fires inside the lock, so a slow handler blocks every other
                    // enqueue, dequeue and IsEmpty call until it returns.
                    this.OnMessageReceived();
                } catch (Exception exception)
                {
                    // A handler exception also lands here. The message stays queued because Add
                    // has already run.
                    this._logger.LogError(exception, "Error processing {MessageTypeName} message. {MessageContent}", message.GetType().Name, JsonConvert.SerializeObject(message));
                }
            }
        }

        /// <inheritdoc/>
        public bool IsEmpty<TValue>()
        {
            lock (this._lockObject)
            {
                return this._messageQueue.OfType<TValue>().ToList().Count == 0;
            }
        }

        private void OnMessageReceived()
        {
            // Subscribers always receive a null sender and empty args. They must query the queue
            // to find out what arrived.
            this.MessageReceived?.Invoke(null, EventArgs.Empty);
        }
    }
}
