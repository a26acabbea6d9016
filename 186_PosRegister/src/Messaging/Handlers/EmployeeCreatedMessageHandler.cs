/*
 * Turns an inbound employee-created message into an employee state event and records the outcome
 * in an outbox. HandleAsync runs precondition checks, deserializes the message into _messageBody,
 * then validates it against the snapshot date and the supported version. BuildStateEvent and its
 * Map helpers build the employee record, and any credential that fails Base64 decoding is recorded
 * in _overwrittenCredentials. The success outbox step then reads that set, so the event must be
 * built before the result is published. On failure it publishes a Critical result, using a minimal
 * body re-parsed from raw JSON when full deserialization did not succeed.
 */
using Syrator.FeatureFlags.Abstractions;
using Syrator.Messaging.Sqs;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Register.Messaging.Contracts;
using Pos.Register.Service.EmployeeSnapshot;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using MessageEnvelope = Pos.Register.Messaging.Contracts.MessageEnvelope;

namespace Pos.Register.Messaging.Handlers
{
    public class EmployeeCreatedMessageHandler : IMessageHandler
    {
        /// <summary>
        /// Compared with the envelope's MessageVersion in ValidateMessage; any other version is
        /// filtered and reported as Critical.
        /// </summary>
        public const uint SupportedVersion = 1;

        private readonly MessageEnvelope _envelope;
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly IIsfsOutboxRepository _isfsOutboxRepository;
        /// <summary>
        /// Labels of credentials whose Base64 text could not be decoded and were replaced by null.
        /// A set keeps each label once, and nothing here clears it, so one instance serves one
        /// message.
        /// </summary>
        private readonly HashSet<string> _overwrittenCredentials = new HashSet<string>();
        /// <summary>
        /// Set by deserialization in HandleAsync or by TryParseForOutbox. Every mapping and outbox
        /// method reads it, so none of them can run before it is assigned.
        /// </summary>
        private InboundEmployeeCreated _messageBody;
        private readonly IState _state;
        private readonly ILogger<EmployeeCreatedMessageHandler> _logger;
        private readonly IEmployeeSnapshotDateProvider _snapshotDateProvider;
        private const string _stateOperationType = "EmployeeCreated";
        /// <summary>
        /// Read again on every access rather than cached, so each precondition check sees the
        /// current flag value.
        /// </summary>
        private bool _employeeServiceIntegrationEnabled => _featureFlagValueService.GetValue("EmployeeService.LegacyIntegration");

        public EmployeeCreatedMessageHandler(
            IFeatureFlagValueService featureFlagValueService,
            IIsfsOutboxRepository isfsOutboxRepository,
            ILoggerFactory loggerFactory,
            IState state,
            MessageEnvelope envelope,
            IEmployeeSnapshotDateProvider snapshotDateProvider)
        {
            _envelope = envelope ?? throw new ArgumentNullException(nameof(envelope));
            _featureFlagValueService = featureFlagValueService ?? throw new ArgumentNullException(nameof(featureFlagValueService));
            _isfsOutboxRepository = isfsOutboxRepository ?? throw new ArgumentNullException(nameof(isfsOutboxRepository));
            // The scope dictionary is built from _envelope, which is assigned first. A null
            // factory makes the whole chain null, and that is what triggers the throw.
            _logger = loggerFactory?.CreateLogger<EmployeeCreatedMessageHandler>().ToScopedLogger(() => new Dictionary<string, object>
            {
                ["CausationId"] = _envelope.CausationId,
                ["correlationId"] = _envelope.CorrelationId,
                ["MessageCreationTime"] = _envelope.CreatedTime,
                ["MessageId"] = _envelope.MessageId,
                ["MessageType"] = _envelope.MessageType,
                ["MessageVersion"] = _envelope.MessageVersion
            }) ?? throw new ArgumentNullException(nameof(loggerFactory));
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _snapshotDateProvider = snapshotDateProvider ?? throw new ArgumentNullException(nameof(snapshotDateProvider));
        }

        /// <summary>
        /// Returns a MessageReplyBody. Validation helpers return -1 to mean "continue", and any
        /// nonnegative value is cast straight to a ResultCode and returned without further work.
        /// </summary>
        public async Task<object> HandleAsync()
        {
            var resultCode = ValidatePreconditions();

            if (resultCode >= 0)
                return await Task.Run(() => new MessageReplyBody((ResultCode)resultCode, null)).ConfigureAwait(false);

            try
            {
                // Deserialization failures land in the catch below with _messageBody still null.
                _messageBody = JsonConvert.DeserializeObject<InboundEmployeeCreated>(_envelope.Message.ToString());

                resultCode = ValidateMessage();

                if (resultCode >= 0)
                    return await Task.Run(() => new MessageReplyBody((ResultCode)resultCode, null)).ConfigureAwait(false);

                // Building the event fills _overwrittenCredentials, which the success publish
                // below reads. The state report comes before the outbox write, so a failed report
                // produces a Critical outbox entry instead of a success entry.
                var stateEvent = BuildStateEvent();
                _state.ReportEvent(stateEvent, JournalEntryStatus.Processed);
                PublishSuccessResultToIsfsOutbox();
                return await Task.Run(() => new MessageReplyBody(ResultCode.Success, null)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A null body means deserialization itself failed. In that case it tries a lenient
                // raw-JSON parse so the outbox entry can still carry the employee ids. If that
                // also fails there is nothing to key the outbox entry on, and it only logs.
                if (_messageBody is null && !TryParseForOutbox())
                {
                    _logger.LogCritical(e, "Failed to process employee setting message");
                    return await Task.Run(() => new MessageReplyBody(ResultCode.InternalError, null)).ConfigureAwait(false);
                }

                // Reached when the body was deserialized (so any later step threw) or when
                // TryParseForOutbox recovered the ids.
                PublishCriticalResultToIsfsOutbox(e.Message);
                return await Task.Run(() => new MessageReplyBody(ResultCode.InternalError, null)).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Copies scalar fields directly. Credentials, jobs, locations, permissions and marital
        /// status go through the Map helpers, which turn nulls into empty collections or defaults
        /// and turn undecodable credentials into null.
        /// </summary>
        private EmployeeSettingChangedEvent BuildStateEvent()
        {
            var employee = new Employee
            {
                Address1 = _messageBody.Address1,
                Address2 = _messageBody.Address2,
                AlternateId = _messageBody.AlternateId,
                BirthDate = _messageBody.BirthDate,
                CanLoginWithCard = _messageBody.CanLoginWithCard,
                CanLoginWithFinger = _messageBody.CanLoginWithFinger,
                CanLoginWithPin = _messageBody.CanLoginWithPin,
                CardNumber = MapCardNumber(),
                CellPhone = _messageBody.CellPhone,
                City = _messageBody.City,
                ClockedInDiscountId = _messageBody.ClockedInDiscountId,
                ClockedOutDiscountId = _messageBody.ClockedOutDiscountId,
                DisplayName = _messageBody.DisplayName,
                EmailAddress = _messageBody.EmailAddress,
                ExportToPayroll = _messageBody.ExportToPayroll,
                EntityId = _messageBody.EntityId,
                FingerprintData = MapFingerprintData(),
                FirstName = _messageBody.FirstName,
                HealthCardExpirationDate = _messageBody.HealthCardExpirationDate,
                HireDate = _messageBody.HireDate,
                HomeLocationId = _messageBody.HomeLocationId,
                HomePhone = _messageBody.HomePhone,
                Id = _messageBody.Id,
                IdentificationVerified = _messageBody.IdentificationVerified,
                Jobs = MapEmployeeJobs(),
                LastName = _messageBody.LastName,
                LastUpdated = _messageBody.LastUpdated.UtcDateTime,
                LimitLocations = _messageBody.LimitLocations,
                MaritalStatus = MapMaritalStatus(),
                MaximumDailyDiscountAmount = _messageBody.MaximumDailyDiscountAmount,
                MaximumDailyDiscountCount = _messageBody.MaximumDailyDiscountCount,
                Notes = _messageBody.Notes,
                OverrideJobDiscountOptions = _messageBody.OverrideJobDiscountOptions,
                OverrideJobLoginOptions = _messageBody.OverrideJobLoginOptions,
                PayrollId = _messageBody.PayrollId,
                PermissionIds = MapPermissions(),
                Pin = MapPin(),
                PinSalt = MapPinSalt(),
                State = _messageBody.State,
                TaxWithholdingAllowance = _messageBody.TaxWithholdingAllowance,
                Terminated = _messageBody.Terminated,
                TerminationDate = _messageBody.TerminationDate,
                ValidLocations = MapValidLocations(),
                Zip = _messageBody.Zip
            };

            return new EmployeeSettingChangedEvent(employee, _stateOperationType);
        }
        /// <summary>
        /// Null, empty or whitespace-only text gives null without a decode attempt or label. Bad
        /// Base64 such as "abc" (its length is not a multiple of 4) throws FormatException, which
        /// yields null plus the "Invalid card number" label.
        /// </summary>
        private byte[] MapCardNumber()
        {
            if (string.IsNullOrWhiteSpace(_messageBody.CardNumber))
                return null;

            try
            {
                return Convert.FromBase64String(_messageBody.CardNumber);
            }
            catch
            {
                _overwrittenCredentials.Add("Invalid card number");
                return null;
            }
        }

        /// <summary>
        /// A fingerprint whose Data is null is kept with null bytes and its consent date.
        /// Undecodable Data drops the whole fingerprint, consent date included, and records a
        /// label.
        /// </summary>
        private FingerprintData MapFingerprintData()
        {
            if (_messageBody.FingerprintData is null)
                return null;

            try
            {
                return new FingerprintData(_messageBody.FingerprintData.Data is null ? null : Convert.FromBase64String(_messageBody.FingerprintData.Data), _messageBody.FingerprintData.ConsentDate);
            }
            catch
            {
                _overwrittenCredentials.Add("Invalid fingerprint");
                return null;
            }
        }

        /// <summary>
        /// Always returns a collection, never null, so consumers can iterate without a null check.
        /// </summary>
        private EmployeeJobs MapEmployeeJobs()
        {
            var employeeJobs = new EmployeeJobs();

            if (_messageBody.Jobs is null || _messageBody.Jobs.Count == 0)
                return employeeJobs;

            employeeJobs.AddRange(_messageBody.Jobs.Select(job => new EmployeeJob
            {
                Id = job.Id,
                JobId = job.JobId,
                SecurityLevelId = job.SecurityLevelId,
                PayRate = job.PayRate
            }));

            return employeeJobs;
        }

        /// <summary>
        /// Any value outside the three known cases falls back to None rather than throwing.
        /// </summary>
        private MaritalStatus MapMaritalStatus()
        {
            return _messageBody.MaritalStatus switch
            {
                InboundCreateMaritalStatus.None => MaritalStatus.None,
                InboundCreateMaritalStatus.Single => MaritalStatus.Single,
                InboundCreateMaritalStatus.Married => MaritalStatus.Married,
                _ => MaritalStatus.None
            };
        }

        private IdList MapPermissions()
        {
            // Both null and empty input give a fresh empty IdList.
            return _messageBody.PermissionIds is null || _messageBody.PermissionIds.Count == 0 ? new IdList() : new IdList(_messageBody.PermissionIds);
        }

        /// <summary>
        /// Unlike the card number, only null or empty is skipped here, so whitespace-only text is
        /// handed to the decoder.
        /// </summary>
        private byte[] MapPin()
        {
            if (string.IsNullOrEmpty(_messageBody.Pin))
                return null;

            try
            {
                return Convert.FromBase64String(_messageBody.Pin);
            }
            catch
            {
                _overwrittenCredentials.Add("Invalid pin");
                return null;
            }
        }

        /// <summary>
        /// Decoded separately from the pin, so either one can fail alone. Each failure adds its own
        /// label.
        /// </summary>
        private byte[] MapPinSalt()
        {
            if (string.IsNullOrEmpty(_messageBody.PinSalt))
                return null;

            try
            {
                return Convert.FromBase64String(_messageBody.PinSalt);
            }
            catch
            {
                _overwrittenCredentials.Add("Invalid pin salt");
                return null;
            }
        }

        /// <summary>
        /// Pairs each location id with the employee's own Id. For example, Id 42 with locations [5,
        /// 7] gives entries (42, 5) and (42, 7).
        /// </summary>
        private EmployeeLocations MapValidLocations()
        {
            var employeeLocations = new EmployeeLocations();

            if (_messageBody.ValidLocations is null || _messageBody.ValidLocations.Count == 0)
                return employeeLocations;

            employeeLocations.AddRange(_messageBody.ValidLocations.Select(validLocation => new EmployeeLocation
            {
                Id = _messageBody.Id,
                LocationId = validLocation
            }));

            return employeeLocations;
        }


        /// <summary>
        /// Reads only EntityId, LastUpdated and Id from the body, which is why the minimal body
        /// from TryParseForOutbox is enough here. No credential list is sent.
        /// </summary>
        private void PublishCriticalResultToIsfsOutbox(string errorMessage)
        {
            var updateEmployeeSyncStatusRequest =
                new UpdateEmployeeSyncStatusRequest(_messageBody.EntityId,
                    _envelope.MessageType,
                    _messageBody.LastUpdated,
                    DateTimeOffset.UtcNow,
                    "Critical",
                    _envelope.CorrelationId,
                    errorMessage,
                    null);

            _isfsOutboxRepository.InsertOutboxMessage(_messageBody.Id, IsfsOutboxCommandType.EmployeeSettingChangeProcessed, updateEmployeeSyncStatusRequest);
        }

        /// <summary>
        /// Reports "PartialSuccess" with "Invalid credentials" when any credential was dropped
        /// while the event was built. For example, a bad pin alone sends {"Invalid pin"}; otherwise
        /// it reports "Success" with an empty error.
        /// </summary>
        private void PublishSuccessResultToIsfsOutbox()
        {
            var employeeProcessResult = "Success";
            var errorMessage = string.Empty;

            if (_overwrittenCredentials.Count > 0)
            {
                errorMessage = "Invalid credentials";
                employeeProcessResult = "PartialSuccess";
            }

            var updateEmployeeSyncStatusRequest =
                new UpdateEmployeeSyncStatusRequest(_messageBody.EntityId,
                    _envelope.MessageType,
                    _messageBody.LastUpdated,
                    DateTimeOffset.UtcNow,
                    employeeProcessResult,
                    _envelope.CorrelationId,
                    errorMessage,
                    _overwrittenCredentials);

            _isfsOutboxRepository.InsertOutboxMessage(_messageBody.Id, IsfsOutboxCommandType.EmployeeSettingChangeProcessed, updateEmployeeSyncStatusRequest);
        }

        /// <summary>
        /// Recovers only the three fields the Critical outbox entry needs. Each field is tried
        /// under several key casings, and a key that is present but unparseable still falls through
        /// to the next casing. Invalid JSON, or a root that is not an object, throws and is turned
        /// into false.
        /// </summary>
        private bool TryParseForOutbox()
        {
            try
            {
                var messageBody = JsonDocument.Parse(_envelope.Message.ToString()).RootElement;

                if (!messageBody.TryGetProperty("entityid", out var entityId) || !Guid.TryParse(entityId.ToString(), out var messageEntityId))
                {
                    if (!messageBody.TryGetProperty("entityId", out entityId) || !Guid.TryParse(entityId.ToString(), out messageEntityId))
                    {
                        if (!messageBody.TryGetProperty("EntityId", out entityId) || !Guid.TryParse(entityId.ToString(), out messageEntityId))
                        {
                            return false;
                        }
                    }
                }

                // Only two casings are tried for the id. The value's text must parse as an int, so
                // a JSON 12 or "12" works.
                if (!messageBody.TryGetProperty("id", out var id) || !int.TryParse(id.ToString(), out var messageBodyId))
                {
                    if (!messageBody.TryGetProperty("Id", out id) || !int.TryParse(id.ToString(), out messageBodyId))
                    {
                        return false;
                    }
                }

                if (!messageBody.TryGetProperty("lastupdated", out var lastUpdated) ||
                    !DateTimeOffset.TryParse(lastUpdated.ToString(), out var messageLastUpdatedDateTime))
                {
                    if (!messageBody.TryGetProperty("lastUpdated", out lastUpdated) || !DateTimeOffset.TryParse(lastUpdated.ToString(), out messageLastUpdatedDateTime))
                    {
                        if (!messageBody.TryGetProperty("LastUpdated", out lastUpdated) || !DateTimeOffset.TryParse(lastUpdated.ToString(), out messageLastUpdatedDateTime))
                        {
                            return false;
                        }
                    }
                }

                // Other properties stay at their defaults. This body is only fit for the outbox
                // write, not for building the event.
                _messageBody = new InboundEmployeeCreated
                {
                    Id = messageBodyId,
                    EntityId = messageEntityId,
                    LastUpdated = messageLastUpdatedDateTime
                };

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same -1/ResultCode convention as ValidatePreconditions.
        /// </summary>
        private int ValidateMessage()
        {
            var employeeSetting = _messageBody;

            var snapshotDate = _snapshotDateProvider.Get();
            // Equal timestamps count as already covered by the snapshot. This check runs before
            // the version check, so a stale message with a bad version is filtered without an
            // outbox entry.
            if (employeeSetting.LastUpdated <= snapshotDate)
            {
                _logger.LogInformation("Snapshot is ahead of event, canceling processing of employee '{Id}' created message", _messageBody.Id);
                return (int)ResultCode.Filtered;
            }

            // Unlike the stale case, a version mismatch is reported to the outbox as Critical
            // before the message is filtered.
            if (_envelope.MessageVersion != SupportedVersion)
            {
                PublishCriticalResultToIsfsOutbox($"Invalid message version {_envelope.MessageVersion}");
                return (int)ResultCode.Filtered;
            }

            return -1;
        }

        private int ValidatePreconditions()
        {
            // With the flag off the message is acknowledged as Success without being processed.
            if (!_employeeServiceIntegrationEnabled)
                return (int)ResultCode.Success;

            // Defer rather than Filtered, so the message can be handled after end of day finishes.
            if (_state.EndOfDayRunning)
            {
                _logger.LogInformation("EOD is running, cancelling processing of employee created message");
                return (int)ResultCode.Defer;
            }
            return -1;
        }
    }
}
