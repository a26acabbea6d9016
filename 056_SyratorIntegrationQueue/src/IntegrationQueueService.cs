/*
 * Polls the SQLite queue every 30 seconds and sends each due item as an HTTP request, recording
 * success or a failed attempt back in the database. StartProcessing starts the timer only when the
 * resolved integration settings list an order status event type named Chef, ignoring case.
 * StopProcessing halts the timer and disposes it. Timer callbacks run ProcessItems on pool
 * threads. The _isProcessing flag, guarded by _lock, makes an overlapping tick return at once, so
 * no item is sent by two ticks at the same time.
 */
using Syrator.Integration.Queue.Interfaces;
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Linq;

namespace Syrator.Integration.Queue
{
    public class IntegrationQueueService : IIntegrationQueueService
    {
        private readonly ILogger<IntegrationQueueService> _logger;
        /// <summary>
        /// Stays null until StartProcessing finds the settings, which is why StopProcessing uses
        /// null-conditional calls.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Read and written only inside lock(_lock).
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// Created along with this service, so the Queue table exists before the first tick.
        /// </summary>
        private readonly IntegrationQueueDbService _integrationQueueDbService = new IntegrationQueueDbService();
        private readonly object _lock = new object();


        public IntegrationQueueService(ILogger<IntegrationQueueService> logger)
        {
            _logger = logger;
        }

        public void StartProcessing()
        {
            var integrationSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true);
            // Missing settings or a null list fall back to an empty array, which leaves processing
            // off.
            var hasChefSettings = (integrationSettings?.GetOrderStatusEventsTypeNames() ?? Array.Empty<string>())
                .Contains("Chef", StringComparer.OrdinalIgnoreCase);

            if (!hasChefSettings)
            {
                LogInformation("Chef settings have not been found, Queue processing will not be running");
                return;
            }
            LogInformation("Chef settings have been found, Queue processing has started");
            // A zero due time runs the first pass immediately; after that a pass runs every 30
            // seconds.
            _timer = new Timer(ProcessItems, null, TimeSpan.Zero, TimeSpan.FromSeconds(30));
        }

        private void ProcessItems(object state)
        {
            lock (_lock)
            {
                // A tick that arrives while a pass is still running is skipped, not queued. This
                // happens, for example, when several 15-second request timeouts push a pass past
                // the 30-second period.
                if (_isProcessing)
                {
                    LogInformation("Queue processing is already in progress");
                    return;
                }
                _isProcessing = true;
            }

            try
            {
                // The due items are read once per pass; items that become due during the loop wait
                // for the next tick.
                var itemsToProcess = _integrationQueueDbService.GetItemsToProcess();
                if (itemsToProcess.Any())
                {
                    LogInformation($"Processing {itemsToProcess.Count()} items from the queue");

                    foreach (var item in itemsToProcess)
                    {
                        LogInformation("Processing queue item:" + JsonConvert.SerializeObject(new
                        {
                            item.Id,
                            item.Url,
                            item.HttpVerb,
                            item.Type,
                            item.NumberOfAttempts,
                            item.MaxRetries,
                            item.ProcessDateTimeUtc
                        }));
                        // Errors raised while building the request, such as an invalid header, an
                        // unsupported or null verb, or a bad URL, land in the outer catch and also
                        // count as a failed attempt.
                        try
                        {
                            // Wrap payload as JSON content
                            var content = new StringContent(item.Payload, Encoding.UTF8, "application/json");

                            // Create HttpClient instance
                            using (var httpClient = new HttpClient())
                            {
                                // Add headers from item.HeadersItems
                                foreach (var header in item.HeadersItems)
                                {
                                    httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                                }
                                // Determine the HttpMethod based on item.HttpVerb
                                HttpMethod method;
                                // The match ignores case; any verb other than these four throws,
                                // and the outer catch records that as a failed attempt.
                                switch (item.HttpVerb.ToUpper())
                                {
                                    case "POST":
                                        method = HttpMethod.Post;
                                        break;
                                    case "PUT":
                                        method = HttpMethod.Put;
                                        break;
                                    case "DELETE":
                                        method = HttpMethod.Delete;
                                        break;
                                    case "GET":
                                        method = HttpMethod.Get;
                                        break;
                                    default:
                                        throw new NotImplementedException($"No implementation for {item.HttpVerb}");
                                }

                                // The default of 15 gives a 15-second timeout. A value of 0 makes
                                // HttpClient reject the timespan, and the outer catch handles
                                // that.
                                httpClient.Timeout = new TimeSpan(0, 0, item.TimeoutInSeconds);

                                // Create HttpRequestMessage
                                var request = new HttpRequestMessage(method, item.Url) { Content = content };

                                httpClient.DefaultRequestHeaders.ExpectContinue = item.ExpectContinue;

                                // Send the request
                                try
                                {
                                    // The send blocks this timer thread. A non-success status, a
                                    // timeout or a network error throws, and the catch below
                                    // records a failed attempt.
                                    httpClient.SendAsync(request).GetAwaiter().GetResult().EnsureSuccessStatusCode();

                                    _integrationQueueDbService.SetItemAsProcessed(item.Id);
                                    LogInformation($"Queue item {item.Id} has been processed successfully");

                                }
                                catch (Exception e)
                                {
                                    _logger?.LogError(e, "Error processing queue item {Id}", item.Id);

                                    // Mark the item as failed
                                    _integrationQueueDbService.SetItemAsFailed(item.Id);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Handle any errors that occur while processing the queue item
                            _logger?.LogError(ex, "Error processing queue item {Id}", item.Id);

                            // Mark the item as failed
                            _integrationQueueDbService.SetItemAsFailed(item.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle any errors that occur while processing the queue items
                _logger?.LogError(ex, "Error processing queue items");
            }
            finally
            {
                // Reset the flag to allow processing to start again
                lock (_lock)
                {
                    // Resetting the flag in finally keeps a failed database read from leaving it
                    // set, which would otherwise block every later tick.
                    _isProcessing = false;
                }
            }
        }
        /// <summary>
        /// Stops further callbacks before disposing the timer; a pass that is already running still
        /// finishes. Does nothing to the timer if processing was never started.
        /// </summary>
        public void StopProcessing()
        {
            _timer?.Change(Timeout.Infinite, 0);
            _timer?.Dispose();
            LogInformation("Queue processing has been stopped");

        }

        /// <summary>
        /// Prefixes every message with "Queue:" and logs nothing when no logger was supplied.
        /// </summary>
        private void LogInformation(string message)
        {
            _logger?.LogInformation("Queue:" + message);
        }
    }
}
