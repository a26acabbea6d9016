/*
 * Connects the register to the data feed. Initialize prepares the feed and then subscribes to the
 * POS client's EventProcessed event. While the feed reports itself enabled, each processed state
 * event is forwarded to the state event processor. Terminate stops the background services and
 * unsubscribes. Initialize runs schema maintenance, outbox purge and background start in that
 * order and stops at the first failure, so the event handler is attached only when all three
 * succeeded. Every public method and the handler log exceptions rather than throwing them.
 */
using Microsoft.Extensions.Logging;
using Par.DalneTo.TerminalComponents;
using Pos.Windows;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.DalneTo
{
    internal class RegisterDataFeedController : IRegisterDataFeedController
    {
        private readonly IDataFeedController _dataFeedController;
        private readonly IDataFeedStatus _dataFeedStatus;
        private readonly ILogger<RegisterDataFeedController> _logger;
        private readonly IPosWindowsClient _posWindowsClient;
        private readonly IStateEventProcessor _stateEventProcessor;

        [ExcludeFromCodeCoverage]
        public RegisterDataFeedController(IDataFeedController dataFeedController,
            IDataFeedStatus dataFeedStatus,
            IPosWindowsClient posWindowsClient,
            IStateEventProcessor stateEventProcessor,
            ILogger<RegisterDataFeedController> logger)
        {
            _dataFeedController = dataFeedController ?? throw new ArgumentNullException(nameof(dataFeedController));
            _dataFeedStatus = dataFeedStatus ?? throw new ArgumentNullException(nameof(dataFeedStatus));
            _posWindowsClient = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));
            _stateEventProcessor = stateEventProcessor ?? throw new ArgumentNullException(nameof(stateEventProcessor));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Initialize()
        {
            try
            {
                _dataFeedController.EnsureSchemaIsCurrent();
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Error performing schema maintenance on the Data Feed database. The Data Feed cannot be initialized.");
                return;
            }

            try
            {
                _dataFeedController.PurgeOutbox();
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Error purging Data Feed outbox. The Data Feed cannot be initialized.");
                return;
            }

            try
            {
                _dataFeedController.StartBackgroundServices();
                _logger.LogInformation("Data Feed background services started.");
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Error starting Data Feed background services.");
                return;
            }

            _posWindowsClient.EventProcessed += OnStateEventProcessed;
        }

        internal void OnStateEventProcessed(object sender, PosEventArgs e)
        {
            try
            {
                // Read on every event rather than once, so a change in status takes effect from
                // the next event.
                if (_dataFeedStatus.IsEnabled)
                {
                    _stateEventProcessor.ProcessEvent(e.EventData);
                }
            }
            catch (Exception ex)
            {
                // Swallowing here keeps a processing error from propagating back to the code that
                // raised EventProcessed. With a C# event, such an error would also skip any
                // handlers after this one.
                _logger.LogError(ex, "Error processing state event.");
            }
        }

        public void Terminate()
        {
            try
            {
                // A failure here is logged but does not prevent the unsubscribe below.
                _dataFeedController.StopBackgroundServices();
                _logger.LogInformation("Data Feed background services stopped.");
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Error stopping Data Feed background services.");
            }

            // Removing a handler that was never added is a no-op in C#, so this also runs without
            // error after an Initialize that stopped early.
            _posWindowsClient.EventProcessed -= OnStateEventProcessed;
        }

        public void UpdateOutboxForEndOfDay()
        {
            try
            {
                // UpdateOutbox can report failure through its return value as well as by throwing.
                // Both paths log a critical message, and neither is rethrown.
                if (!_dataFeedController.UpdateOutbox())
                {
                    _logger.LogCritical("Error updating Data Feed outbox for end of day.");
                }
                else
                {
                    _logger.LogInformation("Data Feed outbox updated for end of day.");
                }
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Error updating Data Feed outbox for end of day.");
            }
        }
    }
}
