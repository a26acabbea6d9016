/*
 * Runs a timer-driven send loop over the outbox messages kept in the repository. Enable creates or
 * restarts a single timer whose callback, Process, calls ProcessAllMessages. Each pass reads every
 * stored message, restarts its retries if the business date has moved on, checks whether its
 * backoff wait is over, sends it, and then deletes it or records the failed attempt. The shared
 * _lock and the _enabled flag keep passes from overlapping and stop them after Disable. Terminate
 * disables the service and disposes the timer, and a later Enable creates a new timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Register.Data.Models;
using Pos.State;

namespace Pos.Register.Service.IsfsOutboxService
{
    /// <summary>
    /// Sends the register's ISFS outbox to the in-store frontend service: each queued command
    /// (an employee's PIN, card, fingerprint, or the outcome of an employee sync) goes to the
    /// frontend service's call for it, and is deleted once sent. One that fails stays queued,
    /// its attempts counted, and is tried again after a wait that doubles with each attempt
    /// (up to MaximumRetryDelay). While enabled, the outbox is sent every interval.
    /// </summary>
    public class IsfsOutboxService : IIsfsOutboxService
    {
        public static readonly TimeSpan FirstRetryDelay = TimeSpan.FromSeconds(5);

        public static readonly TimeSpan MaximumRetryDelay = TimeSpan.FromMinutes(30);

        private readonly object _lock = new object();
        private readonly IIsfsOutboxRepository _repository;
        /// <summary>
        /// This is a factory, called again on every send, so each message uses whatever frontend
        /// client is current at that moment.
        /// </summary>
        private readonly Func<ITerminalInStoreFrontendService> _frontendService;
        private readonly IState _state;
        private readonly ILogger<IsfsOutboxService> _logger;
        private readonly TimeSpan _interval;
        private Timer _timer;
        private bool _enabled;

        public IsfsOutboxService(IIsfsOutboxRepository repository, Func<ITerminalInStoreFrontendService> frontendService, IState state, TimeSpan interval, ILogger<IsfsOutboxService> logger)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _frontendService = frontendService ?? throw new ArgumentNullException(nameof(frontendService));
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _interval = interval;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public List<IsfsOutboxModel> GetIsfsOutboxModels() => _repository.GetOutboxMessages().ToList();

        public bool IsMessageExponentialRetryReady(IsfsOutboxModel message)
        {
            // A message that has never failed (and one whose attempts were reset on a new business
            // date) is sent without waiting.
            if (message.CommandAttempts == 0)
            {
                return true;
            }

            // The wait is 5 s × 2^(attempts−1), capped at 30 min. For example, 1 attempt waits 5
            // s, 3 attempts wait 20 s, and 10 attempts would wait 2560 s but are capped at 1800 s.
            // The exponent is held at 20 so that the product stays well inside a long before the
            // cap is applied.
            var delay = TimeSpan.FromTicks(Math.Min(MaximumRetryDelay.Ticks, FirstRetryDelay.Ticks * (long)Math.Pow(2, Math.Min(message.CommandAttempts - 1, 20))));
            // Enable sets LastAttemptDateTimeUtc to MinValue after a connection change. Any wait
            // added to MinValue lies in the past, so such a message is ready at once.
            return DateTimeOffset.UtcNow >= message.LastAttemptDateTimeUtc + delay;
        }

        public object DeserializeIsfsOutboxPayload(IsfsOutboxModel message) => JsonConvert.DeserializeObject(message.Payload, message.Type);

        public bool SendIsfsOutboxMessage(IsfsOutboxModel message)
        {
            try
            {
                // When no client is available the result is false, so the message counts one more
                // failed attempt and waits longer.
                var service = _frontendService();
                if (service == null)
                {
                    return false;
                }

                var payload = DeserializeIsfsOutboxPayload(message);
                // Only card and fingerprint replies are checked through Sent. A PIN or sync status
                // call counts as sent once it returns without throwing, and every command type not
                // listed here is sent as an employee sync status update.
                switch (message.CommandType)
                {
                    case IsfsOutboxCommandType.EmployeePin:
                        service.UpdateEmployeePin((UpdateEmployeePinRequest)payload);
                        return true;
                    case IsfsOutboxCommandType.EmployeeCard:
                        return Sent(message, service.UpdateEmployeeCard((UpdateEmployeeCardRequest)payload));
                    case IsfsOutboxCommandType.EmployeeFingerprint:
                        return Sent(message, service.UpdateEmployeeFingerprint((UpdateEmployeeFingerprintRequest)payload));
                    case IsfsOutboxCommandType.ClearEmployeeSyncStatus:
                        service.ClearEmployeeSyncStatus();
                        return true;
                    default:
                        service.UpdateEmployeeSyncStatus((UpdateEmployeeSyncStatusRequest)payload);
                        return true;
                }
            }
            catch (Exception e)
            {
                // The attempt number is CommandAttempts + 1 because UpdateRepositoryModel
                // increments the count only after this method returns.
                _logger.LogWarning(e, $"Sending ISFS outbox message {message.Id} failed (attempt {message.CommandAttempts + 1}).");
                return false;
            }
        }

        public void ProcessAllMessages()
        {
            // Timer callbacks run on thread-pool threads and can overlap when a pass takes longer
            // than the interval. The lock makes a late callback wait for the running pass, and the
            // _enabled check stops it after Disable.
            lock (_lock)
            {
                if (!_enabled)
                {
                    return;
                }

                foreach (var message in GetIsfsOutboxModels())
                {
                    // This runs before the readiness check, so an attempt count reset here makes
                    // the message ready in the same pass.
                    CheckForBusinessDateChange(message);
                    if (IsMessageExponentialRetryReady(message))
                    {
                        // The delete or the attempt update happens right after each send. A pass
                        // cut short by an exception therefore leaves the earlier messages
                        // correctly recorded.
                        UpdateRepositoryModel(message, SendIsfsOutboxMessage(message));
                    }
                }
            }
        }

        public void UpdateRepositoryModel(IsfsOutboxModel model, bool success)
        {
            if (success)
            {
                _repository.DeleteOutboxMessage(model.Id);
                return;
            }

            // The attempt count and the time of the failure together drive the next wait in
            // IsMessageExponentialRetryReady.
            model.CommandAttempts++;
            model.LastAttemptDateTimeUtc = DateTimeOffset.UtcNow;
            _repository.UpsertOutboxMessage(model);
        }

        public void Disable()
        {
            lock (_lock)
            {
                _enabled = false;
                // Stops future callbacks while keeping the timer object so Enable can restart it.
                // The flag also stops a callback that is already queued behind the lock.
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Sends the outbox now and every interval. With a changed connection the waits of the
        /// messages that failed over the old one are over: they are sent at once.
        /// </summary>
        public void Enable(bool connectionChanged)
        {
            lock (_lock)
            {
                if (connectionChanged)
                {
                    // Only messages that have failed at least once carry a wait, so only those are
                    // rewritten.
                    foreach (var message in GetIsfsOutboxModels().Where(i => i.CommandAttempts > 0))
                    {
                        message.LastAttemptDateTimeUtc = DateTimeOffset.MinValue;
                        _repository.UpsertOutboxMessage(message);
                    }
                }

                _enabled = true;
                // The timer is created stopped and is reused by later Enable calls until Terminate
                // disposes it.
                _timer = _timer ?? new Timer(_ => Process(), null, Timeout.Infinite, Timeout.Infinite);
                // A due time of zero starts a pass at once on a thread-pool thread; after that, a
                // pass runs every _interval.
                _timer.Change(TimeSpan.Zero, _interval);
            }
        }

        public void Terminate()
        {
            // Disable runs first so that no new pass starts. The timer is then disposed under the
            // lock, after any running pass has finished.
            Disable();
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// A message queued on an earlier business date than the state's starts its retries over
        /// on the new day.
        /// </summary>
        public void CheckForBusinessDateChange(IsfsOutboxModel message)
        {
            // .Date drops the time of day, so only a change of the calendar date counts.
            var businessDate = _state.BusinessDate.Date;
            if (message.BusinessDate < businessDate)
            {
                message.BusinessDate = businessDate;
                // Resetting the attempt count alone is enough to make the message ready, because a
                // count of zero skips the wait entirely.
                message.CommandAttempts = 0;
                _repository.UpsertOutboxMessage(message);
            }
        }

        /// <summary>
        /// A reply that names an error (an unknown employee, a refused value) is not sent.
        /// </summary>
        private bool Sent(IsfsOutboxModel message, Pos.InStoreClientService.Message.Interfaces.IResponse response)
        {
            // A null reply counts as sent, so only a reply that reports failure keeps the message
            // queued.
            if (response == null || response.Success)
            {
                return true;
            }

            _logger.LogWarning($"ISFS refused outbox message {message.Id}: {response.ErrorCode} {response.ErrorMessage}");
            return false;
        }

        /// <summary>
        /// Exceptions are caught and logged here because one escaping a thread-pool timer callback
        /// would end the process; the timer keeps firing after a failed pass.
        /// </summary>
        private void Process()
        {
            try
            {
                ProcessAllMessages();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Processing the ISFS outbox failed.");
            }
        }
    }
}
