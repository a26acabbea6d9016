/*
 * Handles a message that promotes one stored set of location settings. On a worker task it asks
 * the settings service to promote the given id and then raises a settings-published event on the
 * register state. Missing or invalid settings are logged and answered with result code 1. Any
 * other failure is wrapped in a fault exception marked for retry.
 */
using Syrator.Messaging.Sqs;
using Syrator.Messaging.Sqs.Client;
using Pos.Exceptions;
using Pos.Register.Service;
using Pos.State;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.State.Events;

namespace Pos.Register.Messaging.Handlers
{
    public class PromoteLocationSettingsMessageHandler : MessageHandler<PromoteLocationSettingsMessage>
    {
        /// <summary>
        /// A new single-entry array is built on each access.
        /// </summary>
        public static InStoreMessageType[] HandledMessageTypes => new[]
        {
            InStoreMessageType.PromoteLocationSettings
        };

        private readonly ILocationSettingsService _locationSettingsService;

        public PromoteLocationSettingsMessageHandler(ILoggerFactory loggerFactory, IMessageHandlerContext context)
            : base(loggerFactory, context, false)
        {
            _locationSettingsService = context.ServiceProvider.ResolveInstance<ILocationSettingsService>(true);
        }

        protected override async Task<object> HandleCoreAsync()
        {
            // Runs the synchronous PromoteMessage on the thread pool and returns its response as
            // the handler result.
            return await Task.Run(PromoteMessage).ConfigureAwait(false);
        }

        protected override Dictionary<string, object> GetLoggingScope(PromoteLocationSettingsMessage message, IState state)
        {
            // Adds the current terminal id and the requested settings id to every log entry
            // written while this message is handled.
            return new Dictionary<string, object>
            {
                { "TerminalId", state.CurrentTerminalId },
                { nameof(PromoteLocationSettingsMessage.LocationSettingsId), message.LocationSettingsId }
            };
        }

        private InStoreMessageResponse PromoteMessage()
        {
            var response = new InStoreMessageResponse(Settings.LocationId);

            try
            {
                _locationSettingsService.Promote(Message.LocationSettingsId);
                // The event is raised only after Promote returns without throwing, so failed
                // promotions publish nothing.
                State.GenerateEvent(new SettingsPublishedEvent(Message.LocationSettingsId));
            }
            catch (NoSettingsException e)
            {
                var details = $"Failed to process message of type '{nameof(PromoteLocationSettingsMessage)}' due to missing location settings '{Message.LocationSettingsId}'";
                Logger.LogError(e, details);

                return response
                    .WithDetails(details)
                    .WithResultCode(1);
            }
            catch (InvalidSettingsException e)
            {
                var details = $"Failed to process message of type '{nameof(PromoteLocationSettingsMessage)}' due to invalid settings";
                Logger.LogError(e, details);

                return response
                    .WithDetails(details)
                    .WithResultCode(1);
            }
            catch (System.Exception e)
            {
                throw new MessageHandlerFaultException($"Failed to process message of type '{nameof(PromoteLocationSettingsMessage)}' retrying...'", e, shouldRetry: true);
            }

            // On success the response keeps only the location id it was created with.
            return response;
        }
    }
}
