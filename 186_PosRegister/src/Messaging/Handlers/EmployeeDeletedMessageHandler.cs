/*
 * Processes an inbound employee-deleted message. It checks a feature flag and end-of-day state,
 * deserializes the body, and validates it against the snapshot date, message version, stored
 * employee settings and clock-in state. When all checks pass, it reports a state event that marks
 * the employee deleted and writes an outcome record to the outbox repository. HandleAsync drives
 * the flow: ValidatePreconditions and ValidateMessage return a non-negative code to end early, or
 * NeedToProcess to continue. _messageBody and _deletedEmployee are filled during validation and
 * read afterwards by BuildStateEvent and the outbox publishers, so that order must be kept.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;

using Syrator.FeatureFlags.Abstractions;
using Syrator.Messaging.Sqs;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Register.Messaging.Contracts;
using Pos.Register.Service.EmployeeSnapshot;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using MessageEnvelope = Pos.Register.Messaging.Contracts.MessageEnvelope;

namespace Pos.Register.Messaging.Handlers
{
	public class EmployeeDeletedMessageHandler : IMessageHandler
	{
		#region Constants
		public const uint SupportedVersion = 1;
		/// <summary>
		/// Negative so that HandleAsync can treat any code of zero or above as "stop and reply with
		/// this code".
		/// </summary>
		private const int NeedToProcess = -1;
		/// <summary>
		/// Returned when the message predates the snapshot or has an unsupported version.
		/// </summary>
		private const int StopProcessing = 2;
		/// <summary>
		/// Returned only by ValidatePreconditions while end-of-day is running, and sent back as the
		/// reply code.
		/// </summary>
		private const int Postpone = 107;
		#endregion

		#region Fields
		/// <summary>
		/// Stays null until ValidateMessage finds the employee in location settings;
		/// BuildStateEvent then changes it.
		/// </summary>
		private Employee _deletedEmployee;
		private readonly MessageEnvelope _envelope;
		private readonly IFeatureFlagValueService _featureFlagValueService;
		private readonly IIsfsOutboxRepository _isfsOutboxRepository;
		/// <summary>
		/// Filled either by deserialization in HandleAsync or by TryParseForOutbox in the failure
		/// path; every outbox publisher reads its Id, EntityId and LastUpdated.
		/// </summary>
		private InboundEmployeeDeleted _messageBody;
		private readonly IState _state;
		private readonly ILogger<EmployeeDeletedMessageHandler> _logger;
		private readonly ILocationSettings _locationSettings;
		private readonly IEmployeeSnapshotDateProvider _snapshotDateProvider;
		private const string _stateOperationType = "EmployeeDeleted";
		#endregion

		#region Properties
		/// <summary>
		/// Read from the flag service on every access, not cached per handler.
		/// </summary>
		private bool _employeeServiceIntegrationEnabled => _featureFlagValueService.GetValue("EmployeeService.LegacyIntegration");
		#endregion

		#region Constructors
		public EmployeeDeletedMessageHandler(IFeatureFlagValueService featureFlagValueService,
			ILocationSettings locationSettings, ILoggerFactory loggerFactory, IState state,
			MessageEnvelope envelope, IEmployeeSnapshotDateProvider snapshotDateProvider,
			IIsfsOutboxRepository isfsOutboxRepository)
		{
			_envelope = envelope ?? throw new ArgumentNullException(nameof(envelope));
			_featureFlagValueService = featureFlagValueService ?? throw new ArgumentNullException(nameof(featureFlagValueService));
			_locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
			// The null-conditional makes a null factory fall through to the throw; the scope
			// lambda attaches the envelope metadata to every log entry from this handler.
			_logger = (loggerFactory
				?.CreateLogger<EmployeeDeletedMessageHandler>()
				   .ToScopedLogger(() => new Dictionary<string, object>
				   {
					   { "CausationId", _envelope.CausationId },
					   { "correlationId", _envelope.CorrelationId },
					   { "MessageCreationTime", _envelope.CreatedTime },
					   { "MessageId", _envelope.MessageId },
					   { "MessageType", _envelope.MessageType },
					   { "MessageVersion", _envelope.MessageVersion },
				   })) ??
			throw new ArgumentNullException(nameof(loggerFactory));
			_state = state ?? throw new ArgumentNullException(nameof(state));
			_snapshotDateProvider = snapshotDateProvider ?? throw new ArgumentNullException(nameof(snapshotDateProvider));
			_isfsOutboxRepository = isfsOutboxRepository ?? throw new ArgumentNullException(nameof(isfsOutboxRepository));
		}
		#endregion

		#region Public Methods
		public async Task<object> HandleAsync()
		{
			int resultCode;
			try
			{
				resultCode = ValidatePreconditions();
				// Any non-negative code ends processing here.
				if (resultCode >= 0)
				{
					return await Task.Run(() => new MessageReplyBody(resultCode)).ConfigureAwait(false);
				}
				// A malformed body throws into the catch with _messageBody still null.
				_messageBody = JsonConvert.DeserializeObject<InboundEmployeeDeleted>(_envelope.Message.ToString());
				resultCode = ValidateMessage();
				if (resultCode >= 0)
				{
					return await Task.Run(() => new MessageReplyBody(resultCode)).ConfigureAwait(false);
				}
				EmployeeSettingChangedEvent stateEvent = BuildStateEvent();
				// The event is reported before the outbox insert, so if that insert throws, the
				// catch records a Critical outcome after the event was already reported.
				_state.ReportEvent(stateEvent, JournalEntryStatus.Processed);

				PublishSuccessResultToIsfsOutbox();

				return await Task.Run(() => new MessageReplyBody(ResultCode.Success)).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				// Without a parsed body, the outbox request has no ids, so a minimal parse is
				// tried first.
				if (_messageBody == null)
				{
					if (!TryParseForOutbox())
					{
						_logger.LogCritical(ex, "Failed to process employee setting message");

						return await Task.Run(() => new MessageReplyBody(ResultCode.InternalError)).ConfigureAwait(false);
					}
				}

				// By now _messageBody is set, either by deserialization or by TryParseForOutbox.
				PublishCriticalResultToIsfsOutbox(ex.Message);

				return await Task.Run(() => new MessageReplyBody(ResultCode.InternalError)).ConfigureAwait(false);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Marks the stored employee deleted and stamps it with the message time converted to UTC.
		/// </summary>
		private EmployeeSettingChangedEvent BuildStateEvent()
		{
			_deletedEmployee.IsDeleted = true;
			_deletedEmployee.LastUpdated = _messageBody.LastUpdated.UtcDateTime;
			return new EmployeeSettingChangedEvent(_deletedEmployee, _stateOperationType);
		}

		/// <summary>
		/// Used both for unsupported versions and for exceptions; the error text goes into the
		/// request's validation error.
		/// </summary>
		private void PublishCriticalResultToIsfsOutbox(string errorMessage)
		{
			var request = new UpdateEmployeeSyncStatusRequest(
				entityId: _messageBody.EntityId,
				messageType: _envelope.MessageType,
				started: _messageBody.LastUpdated,
				completed: DateTimeOffset.UtcNow,
				status: "Critical",
				correlationId: _envelope.CorrelationId,
				validationError: errorMessage);
			_isfsOutboxRepository.InsertOutboxMessage<UpdateEmployeeSyncStatusRequest>(_messageBody.Id, IsfsOutboxCommandType.EmployeeSettingChangeProcessed, request);
		}

		/// <summary>
		/// Written only when the employee is clocked in; the reply code is still Success.
		/// </summary>
		private void PublishFailResultToIsfsOutbox()
		{
			var request = new UpdateEmployeeSyncStatusRequest(
				entityId: _messageBody.EntityId,
				messageType: _envelope.MessageType,
				started: _messageBody.LastUpdated,
				completed: DateTimeOffset.UtcNow,
				status: "Fail",
				correlationId: _envelope.CorrelationId,
				validationError: "Employee clocked-in");
			_isfsOutboxRepository.InsertOutboxMessage<UpdateEmployeeSyncStatusRequest>(_messageBody.Id, IsfsOutboxCommandType.EmployeeSettingChangeProcessed, request);
		}

		private void PublishSuccessResultToIsfsOutbox()
		{
			var request = new UpdateEmployeeSyncStatusRequest(
				entityId: _messageBody.EntityId,
				messageType: _envelope.MessageType,
				started: _messageBody.LastUpdated,
				completed: DateTimeOffset.UtcNow,
				status: "Success",
				correlationId: _envelope.CorrelationId);
			_isfsOutboxRepository.InsertOutboxMessage<UpdateEmployeeSyncStatusRequest>(_messageBody.Id, IsfsOutboxCommandType.EmployeeSettingChangeProcessed, request);
		}

		/// <summary>
		/// Reads only the three fields the outbox needs, trying lowercase, camelCase and PascalCase
		/// names, because JsonDocument property lookup is case-sensitive. Returns false if any
		/// field is missing or unparseable, or on any exception such as invalid JSON.
		/// </summary>
		private bool TryParseForOutbox()
		{
			try
			{
				var jsonElement = JsonDocument.Parse(_envelope.Message.ToString()).RootElement;
				// Notice different types of property case in case of Deserializing
				if (!(jsonElement.TryGetProperty("entityid", out var entityIdElement) && Guid.TryParse(entityIdElement.ToString(), out var entityId) ||
					jsonElement.TryGetProperty("entityId", out entityIdElement) && Guid.TryParse(entityIdElement.ToString(), out entityId) ||
					jsonElement.TryGetProperty("EntityId", out entityIdElement) && Guid.TryParse(entityIdElement.ToString(), out entityId)))
				{
					return false;
				}

				// Parsing the element's text accepts both a number and a quoted string; for
				// example, 12 and "12" both yield id 12.
				if (!(jsonElement.TryGetProperty("id", out var idElement) && int.TryParse(idElement.ToString(), out var id) ||
					jsonElement.TryGetProperty("Id", out idElement) && int.TryParse(idElement.ToString(), out id)))
				{
					return false;
				}

				if (!(jsonElement.TryGetProperty("lastupdated", out var lastUpdatedElement) && DateTimeOffset.TryParse(lastUpdatedElement.ToString(), out var lastUpdated) ||
					jsonElement.TryGetProperty("lastUpdated", out lastUpdatedElement) && DateTimeOffset.TryParse(lastUpdatedElement.ToString(), out lastUpdated) ||
					jsonElement.TryGetProperty("LastUpdated", out lastUpdatedElement) && DateTimeOffset.TryParse(lastUpdatedElement.ToString(), out lastUpdated)))
				{
					return false;
				}

				// Assigned only after all three fields parse, so on failure _messageBody stays
				// null.
				_messageBody = new InboundEmployeeDeleted
				{
					Id = id,
					EntityId = entityId,
					LastUpdated = lastUpdated,
				};

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private int ValidateMessage()
		{
			// A message stamped at or before the snapshot date is dropped. Equal timestamps also
			// stop processing.
			if (_messageBody.LastUpdated <= _snapshotDateProvider.Get())
			{
				_logger.LogInformation("Snapshot is ahead of event, canceling processing of employee '{Id}' deleted message", _messageBody.Id);
				return StopProcessing;
			}
			// Checked after the snapshot test, so a stale message with a bad version stops without
			// a Critical record.
			if (_envelope.MessageVersion != SupportedVersion)
			{
				PublishCriticalResultToIsfsOutbox($"Invalid message version {_envelope.MessageVersion}");
				return StopProcessing;
			}
			// An unknown employee is acknowledged as Success rather than reported as a failure.
			if (!_locationSettings.Employees.TryGetValue(_messageBody.Id, out var storedEmployee))
			{
				_logger.LogError("Employee '{Id}' does not exists, canceling processing of employee deleted message", _messageBody.Id);
				return (int)ResultCode.Success;
			}
			// Fetches the same entry as storedEmployee; BuildStateEvent changes it later.
			_deletedEmployee = _locationSettings.Employees[_messageBody.Id];
			if (storedEmployee.IsDeleted)
			{
				_logger.LogInformation("Employee '{Id}' already deleted, canceling processing of employee deleted message", _messageBody.Id);
				return (int)ResultCode.Success;
			}

			// The stored time is treated as UTC whatever its Kind. For example, stored 10:00
			// against a message at 10:00+00:00 compares equal, so the message is ignored.
			if (DateTime.SpecifyKind(storedEmployee.LastUpdated, DateTimeKind.Utc) >= _messageBody.LastUpdated)
			{
				_logger.LogInformation("Employee '{Id}' LastUpdated ahead of message, canceling processing of employee deleted message", _messageBody.Id);
				return (int)ResultCode.Success;
			}

			// A clocked-in employee is not deleted: a Fail outcome is written to the outbox, and
			// the message is acknowledged.
			if (_state.GetEmployeeState(_messageBody.Id).IsClockedIn)
			{
				_logger.LogWarning("Validation failed for employee setting changed message. Employee '{Id}' clocked-in, message discarded", _messageBody.Id);
				PublishFailResultToIsfsOutbox();
				return (int)ResultCode.Success;
			}

			return NeedToProcess;
		}

		private int ValidatePreconditions()
		{
			if (!_employeeServiceIntegrationEnabled)
			{
				// With the integration flag off, the message is acknowledged without any work.
				return (int)ResultCode.Success;
			}

			if (_state.EndOfDayRunning)
			{
				_logger.LogInformation("EOD is running, cancelling processing of employee deleted message");
				return Postpone;
			}

			return NeedToProcess;
		}
		#endregion
	}
}
