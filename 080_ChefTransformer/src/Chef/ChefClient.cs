namespace Chef.Transformer.Chef
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.Json;

    using Syrator.Integration.Queue;
    using Syrator.Integration.Queue.Interfaces;

    using global::Chef.Common.TLog.Header;

    using Microsoft.Extensions.Logging;

    using Pos.Windows;

    /// <summary>Handles overall client implementation.</summary>
    public class ChefClient
    {
        /// <summary>
        /// Every logging call before the queue step uses the null-conditional, so a null logger is
        /// tolerated there; the queue result and failure lines call the logger directly.
        /// </summary>
        private readonly ILogger _logger;

        private readonly ChefSettings _setting;

        /// <summary>
        /// Resolved from the application service provider; stays null when no provider or no
        /// registered service exists, and the add step then throws inside its try block.
        /// </summary>
        private readonly IIntegrationQueueItemService _queueItemServiceitemService;

        /// <summary>Initializes new instance of the ChefClient class.</summary>
        /// <param name="settings">The cloud settings.</param>
        /// <param name="logger">The logger to use for logging.</param>
        public ChefClient(ChefSettings settings, ILogger logger)
        {
            _logger = logger;
            _logger?.LogInformation($"{nameof(ChefClient)} initializing ..");

            _setting = settings;
            // Runs after the settings are stored, so every property of the settings object, not
            // just the Chef ones, is written to the log.
            this.LogSettingsUsed(_setting);

            _queueItemServiceitemService = (IIntegrationQueueItemService)PosApp.ServiceProvider?.GetService(typeof(IIntegrationQueueItemService));

        }

        /// <summary> Log chef settings used. </summary>
        /// <typeparam name="T"> </typeparam>
        /// <param name="settings"> Settings to be used </param>
        protected void LogSettingsUsed<T>(T settings)
        {
            string logMessage = $"{nameof(ChefClient)} Settings Initialized:\n";
            // Property values are written as they are, except any property named Password, which
            // is masked as four asterisks.
            logMessage = settings.GetType().GetProperties().Aggregate(logMessage, (current, prop) => current + $"{prop.Name}: {(prop.Name == nameof(ChefSettings.Password) ? "****" : prop.GetValue(settings, null))}\n");

            _logger?.LogInformation(logMessage);
        }

        /// <summary>The send request to external.</summary>
        /// <param name="tLogData">The data to sent to chef external system.</param>
        /// <returns>The <see cref="HttpStatusCode"/>.</returns>
        public HttpStatusCode SendRequestToExternal(TLogHeader tLogData)
        {
            _logger?.LogInformation($"{nameof(ChefClient)}: generating request ..");
            HttpMethod method = HttpMethod.Post;
            // Numbers are written as JSON strings, so a numeric field of 12.5 goes out as "12.5".
            JsonSerializerOptions options = new() { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.WriteAsString, WriteIndented = true };

            ChefRequest request = new()
            {
                api_version = _setting.ApiVersion,
                provider = _setting.Provider,
                password = _setting.Password,
                method = _setting.Method,
            };

            // Each request carries exactly one transaction-log record.
            request.Params = new()
            {
                restaurant_id = _setting.RestaurantId,
                tlogs = new() { tLogData }
            };

            _logger?.LogInformation($"{nameof(ChefClient)}: serializing payload ..");
            string cloudPayload = JsonSerializer.Serialize(request, options);
            Dictionary<string, string> headers = new() { { "accept", "*/*" } };

            // The item is handed to the queue rather than sent here; the first attempt is due ten
            // minutes from now, with up to three retries ten minutes apart.
            QueueItem item = new()
            {
                Url = _setting.Url,
                DelayInMinutesAfterFailure = 10,
                ExpectContinue = false,
                HttpVerb = "POST",
                MaxRetries = 3,
                TimeoutInSeconds = _setting.TimeoutInSeconds,

                ProcessDateTimeUtc = DateTime.UtcNow.AddMinutes(10),
                Payload = cloudPayload,
                HeadersItems = headers,
                Type = "Chef",
            };

            // Add item to the queue.
            bool success = false;
            try
            {
                success = _queueItemServiceitemService.AddItem(item);
                _logger.LogInformation(success ? "Successfully added Chef item to the queue" : "Did not add Chef item to the queue, ths should never happen");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to add Chef item to the queue");
            }


            // OK is returned when the item was added to the queue; otherwise the default status
            // code of zero is returned.
            return success ? HttpStatusCode.OK : default;
        }
    }
}
