/*
 * Turns messages arriving on the inter-process queue into typed .NET events for the rest of the
 * service. StartMessageRouting subscribes to the queue's MessageReceived event. On each
 * notification the handler checks six message types in a fixed order, and for each type with a
 * message waiting it dequeues one message and raises the matching event. StopMessageRouting and
 * Dispose detach the handler. Dispose also drops the queue reference, so routing cannot be started
 * again afterwards.
 */
using System;
using Syrator.Maintenance.WindowsService.Configurations;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.InterprocessCommunication
{
    internal class InterprocessMessageRouter : IInterprocessMessageRouter, IDisposable
    {
        private readonly ILogger<InterprocessMessageRouter> _logger;
        /// <summary>
        /// Not readonly, because Dispose sets it to null after unsubscribing.
        /// </summary>
        private IInterprocessMessageQueue _interprocessMessageQueue;

        public event EventHandler<TerminalConnectionMessageEventArgs> TerminalConnectionMessageReceived;
        public event EventHandler<TerminalInstallMessageEventArgs> TerminalInstallMessageReceived;
        public event EventHandler<PatchInstallMessageEventArgs> PatchInstallMessageReceived;
        public event EventHandler<TerminalStatusMessageEventArgs> TerminalStatusMessageReceived;
        public event EventHandler<TimeSynchronizationMessageEventArgs> TimeSynchronizationMessageReceived;
        public event EventHandler<EventArgs> CancelDownloadMessageReceived;

        public InterprocessMessageRouter(IInterprocessMessageQueue interprocessMessageQueue, ILogger<InterprocessMessageRouter> logger)
        {
            _interprocessMessageQueue = interprocessMessageQueue;
            _logger = logger;
        }

        protected virtual void Dispose(bool disposing)
        {
            if ( !disposing )
            {
                return;
            }

            if ( _interprocessMessageQueue != null )
            {
                _interprocessMessageQueue.MessageReceived -= InterprocessMessageQueueOnMessageReceived;
                _interprocessMessageQueue = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            _logger.LogInformation($"InterprocessMessageRouter has been disposed.");
        }

        /// <summary>
        /// Dequeues at most one message per type per notification: if two PatchInstallMessages are
        /// queued, the second waits for the next MessageReceived. The order is patch install,
        /// terminal install, terminal status, time synchronization, terminal connection, then
        /// cancel download, so within one pass subscribers see events in that order.
        /// </summary>
        private void InterprocessMessageQueueOnMessageReceived(object sender, EventArgs eventArgs)
        {
            if ( !_interprocessMessageQueue.IsEmpty<PatchInstallMessage>() )
            {
                OnPatchInstallMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<PatchInstallMessage>());
            }

            if ( !_interprocessMessageQueue.IsEmpty<TerminalInstallMessage>() )
            {
                OnTerminalInstallMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<TerminalInstallMessage>());
            }

            if ( !_interprocessMessageQueue.IsEmpty<TerminalStatusMessage>() )
            {
                OnTerminalStatusMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<TerminalStatusMessage>());
            }

            if ( !_interprocessMessageQueue.IsEmpty<TimeSynchronizationMessage>() )
            {
                OnTimeSynchronizationMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<TimeSynchronizationMessage>());
            }

            if ( !_interprocessMessageQueue.IsEmpty<TerminalConnectionMessage>() )
            {
                OnTerminalConnectionMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<TerminalConnectionMessage>());
            }

            if ( !_interprocessMessageQueue.IsEmpty<CancelDownloadMessage>() )
            {
                OnCancelDownloadMessageReceived(_interprocessMessageQueue.DequeueInterprocessMessage<CancelDownloadMessage>());
            }
        }

        private void OnTerminalConnectionMessageReceived(TerminalConnectionMessage message)
        {
            // Events are raised synchronously on the thread that raised MessageReceived. If there
            // is no subscriber, the message has already been dequeued and is dropped.
            TerminalConnectionMessageReceived?.Invoke(this, new TerminalConnectionMessageEventArgs(message));
        }

        private void OnCancelDownloadMessageReceived(CancelDownloadMessage message)
        {
            // Only the fact that a cancel arrived is passed on; the content of the
            // CancelDownloadMessage is not forwarded.
            CancelDownloadMessageReceived?.Invoke(this, new EventArgs());
        }

        private void OnTerminalInstallMessageReceived(TerminalInstallMessage message)
        {
            // The interpolation only inserts the type name. The doubled braces remain as
            // {versionToInstall} and {terminalDescription}, which the logger fills from the two
            // arguments as structured properties.
            _logger.LogInformation(
                $"Received {nameof(TerminalInstallMessage)}. VersionToInstall:{{versionToInstall}}, TerminalDescription:{{terminalDescription}}",
                message.VersionToInstall, message.TerminalDescription);
             TerminalInstallMessageReceived?.Invoke(this, new TerminalInstallMessageEventArgs(message));
        }

        private void OnPatchInstallMessageReceived(PatchInstallMessage message)
        {
            _logger.LogInformation($"Received {nameof(PatchInstallMessage)}. Version:{{Version}}, TerminalType:{{TerminalType}}.",
                                    message.Version, message.TerminalType);
            PatchInstallMessageReceived?.Invoke(this, new PatchInstallMessageEventArgs(message));
        }

        private void OnTerminalStatusMessageReceived(TerminalStatusMessage message)
        {
            TerminalStatusMessageReceived?.Invoke(this, new TerminalStatusMessageEventArgs(message));
        }

        private void OnTimeSynchronizationMessageReceived(TimeSynchronizationMessage message)
        {
            TimeSynchronizationMessageReceived?.Invoke(this, new TimeSynchronizationMessageEventArgs(message));
        }

        public void StartMessageRouting()
        {
            // Removing the handler before adding it means repeated calls leave it attached exactly
            // once, because removing a handler that is not attached does nothing in C#.
            _interprocessMessageQueue.MessageReceived -= InterprocessMessageQueueOnMessageReceived;
            _interprocessMessageQueue.MessageReceived += InterprocessMessageQueueOnMessageReceived;
        }

        public void StopMessageRouting()
        {
            // This router dequeues nothing while detached, so messages still in the queue are
            // handled only by a notification that arrives after StartMessageRouting.
            _interprocessMessageQueue.MessageReceived -= InterprocessMessageQueueOnMessageReceived;
        }
    }
}
