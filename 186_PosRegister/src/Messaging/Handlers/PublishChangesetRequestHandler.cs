/*
 * Handles a request to publish a changeset on the register. It refuses the request while end of
 * day runs or another publish is in progress. Otherwise it fetches the changeset by id, applies it
 * to a copy of the location settings and validates the resulting state; on success it records a
 * published event and hands the changeset to the register client. Each outcome is sent as a
 * PublishChangesetResponse on the reply queue with the request's correlation id. Static fields
 * serialize publishing across handler instances, while instance fields carry one request's
 * changeset, settings snapshots and errors between steps.
 */
namespace Pos.Register.Messaging.Handlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Syrator;
    using Syrator.Messaging.Sqs;
    using Microsoft.Extensions.Logging;
    using Pos.Changesets.State.Validation;
    using Pos.Register.Interfaces;
    using Pos.Settings;
    using Pos.Settings.Changes;
    using Pos.Settings.Changes.Apply;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Events;
    using Pos.Utilities;
    using Pos.Windows;
    using Pos.InStore.Messages;
    using PublishChangesetRequest = ChangesetService.Contracts.Requests.PublishChangesetRequest;
    using ChangesetApplyError = Pos.InStore.Messages.ChangesetApplyError;
    using ChangesetApplyErrorItem = Pos.InStore.Messages.ChangesetApplyErrorItem;
    using ChangesetApplyErrorItemProperty = Pos.InStore.Messages.ChangesetApplyErrorItemProperty;
    using PublishChangesetApplyError = Pos.Settings.Changes.Publish.ChangesetApplyError;
    using PublishChangesetApplyErrorItem = Pos.Settings.Changes.Publish.ChangesetApplyErrorItem;

    /// <summary>
    /// A message handler that asynchronously handles publish changeset request messages.
    /// </summary>
    public class PublishChangesetRequestHandler : MessageHandler<PublishChangesetRequest>
    {
        private const string ApplyErrors = "Errors encountered applying changeset.";
        private const string ChangesetNotFound = "Changeset not found.";
        private const string FailedToSendReply = "Failed to send reply.";
        private const string SettingsValidationErrors = "Settings validation errors returned from server.";
        private const string StateValidationErrors = "State validation errors found after applying changeset.";
        /// <summary>
        /// Static, so one permit is shared by every handler instance; HandleCoreAsync holds it for
        /// a whole publish, so only one changeset is applied at a time.
        /// </summary>
        private static readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Per-request working state: ExecuteCore sets _changeset, ApplyChangeset fills the
        /// settings snapshots and _applyErrors, and ValidateState reads them, so these steps must
        /// run in that order.
        /// </summary>
        private Changeset _changeset;
        private List<ChangesetApplyError> _applyErrors;
        /// <summary>
        /// Static like _processingChangeset; it holds the request's changeset id while that request
        /// is processed and is cleared in the finally block of HandleCoreAsync.
        /// </summary>
        private static int? _currentlyProcessingChangesetId;
        private readonly IPosWindowsClient _posWindowsClient;
        /// <summary>
        /// Read before the semaphore is awaited, so a request arriving mid-publish gets an
        /// immediate AlreadyProcessingRequest reply instead of queueing.
        /// </summary>
        private static bool _processingChangeset;
        private readonly IRegisterClient _registerClient;
        private ILocationSettings _settingsBeforeApply;
        private ILocationSettings _settingsAfterApply;
        private List<string> _stateValidationErrors;
        private readonly IChangesetApplyStateValidationProcessor _validationProcessor;

        /// <summary>
        /// Creates a new instance of the <see cref="PublishChangesetRequestHandler"/> class.
        /// </summary>
        /// <param name="context">The <see cref="IMessageHandlerContext"/> to use.</param>
        /// <param name="validationProcessor">The <see cref="IChangesetApplyStateValidationProcessor"/> to use.</param>
        /// <param name="posWindowsClient">The <see cref="IPosWindowsClient"/> to use.</param>
        /// <param name="registerClient">The <see cref="IRegisterClient"/> to user.</param>
        /// <param name="loggerFactory">The <see cref="ILoggerFactory"/> to use.</param>
        public PublishChangesetRequestHandler(
            IMessageHandlerContext context,
            IChangesetApplyStateValidationProcessor validationProcessor,
            IPosWindowsClient posWindowsClient,
            IRegisterClient registerClient,
            ILoggerFactory loggerFactory)
            : base(loggerFactory, context, false)
        {
            validationProcessor = validationProcessor.ArgumentNotNull(nameof(validationProcessor));
            posWindowsClient = posWindowsClient.ArgumentNotNull(nameof(posWindowsClient));
            registerClient = registerClient.ArgumentNotNull(nameof(registerClient));

            _validationProcessor = validationProcessor;
            _posWindowsClient = posWindowsClient;
            _registerClient = registerClient;
        }

        private void ApplyChangeset()
        {
            Logger.LogDebug("Applying changeset.");

            // Settings is snapshotted and the apply task gets a second clone of that snapshot, so
            // the live Settings object is not handed to the task and ValidateState can compare the
            // before and after copies.
            _settingsBeforeApply = Settings.BinaryClone();
            _settingsAfterApply = _settingsBeforeApply.BinaryClone();
            var task = new ChangesetApplyTask(_changeset, _settingsAfterApply);
            // Each error from the task is converted to the publish error type and then to the
            // in-store message type; an empty list means the changeset applied without errors.
            _applyErrors = task.Execute().Select(i => CreateChangesetApplyError(i.ToChangesetApplyError())).ToList();
        }

        /// <summary>
        /// Maps a publish-side error onto the in-store message type, turning the error code enum
        /// into its string name; the nested item is converted only when present, otherwise Item
        /// stays unset.
        /// </summary>
        private ChangesetApplyError CreateChangesetApplyError(PublishChangesetApplyError originalError)
        {
            var error = new ChangesetApplyError
            {
                ErrorCode = originalError.ErrorCode.ToString(),
                Name = originalError.Name
            };

            if (originalError.Item is not null)
            {
                error.Item = CreateChangesetApplyErrorItem(originalError.Item);
            }

            return error;
        }

        /// <summary>
        /// Converts recursively: child items pass back through this method, so an item tree of any
        /// depth is copied with its property name/value pairs.
        /// </summary>
        private ChangesetApplyErrorItem CreateChangesetApplyErrorItem(PublishChangesetApplyErrorItem originalItem)
        {
            var item = new ChangesetApplyErrorItem
            {
                Type = originalItem.Type.ToString(),
                Name = originalItem.Name,
                NewItemType = originalItem.NewItemType
            };

            // The Count checks only skip empty collections; AddRange appends to the lists the new
            // item already owns.
            if (originalItem.Properties.Count > 0)
            {
                item.Properties.AddRange(originalItem.Properties.Select(i => new ChangesetApplyErrorItemProperty(i.Name, i.Value)));
            }

            if (originalItem.Items.Count > 0)
            {
                item.Items.AddRange(originalItem.Items.Select(CreateChangesetApplyErrorItem));
            }

            return item;
        }

        /// <summary>
        /// LocationId is taken from the current Settings, so every reply names the register's
        /// location whatever the result code.
        /// </summary>
        private PublishChangesetResponse CreateResponse(int resultCode, string message = null)
        {
            return new PublishChangesetResponse
            {
                ResultCode = resultCode,
                Message = message,
                LocationId = Settings.LocationId
            };
        }

        private PublishChangesetResponse ExecuteCore()
        {
            Logger.LogDebug("Retrieving changeset from service.");
            var reply = ServiceHostRepository.GetChangeset(Message.ChangesetId);

            // Server-side validation errors are checked before the null changeset, so a reply
            // carrying both reports only the validation errors.
            if (reply.ValidationErrors.Count > 0)
            {
                Logger.LogError(SettingsValidationErrors);
                var response = CreateResponse(PublishChangesetResultCode.SettingsValidationErrors, SettingsValidationErrors);
                response.ValidationErrors.AddRange(reply.ValidationErrors);
                return response;
            }

            if (reply.Changeset is null)
            {
                Logger.LogError(ChangesetNotFound);
                // Raw code 1 is also sent for the unexpected-error reply in HandleCoreAsync.
                return CreateResponse(1, ChangesetNotFound);
            }

            _changeset = reply.Changeset;

            ApplyChangeset();

            // Apply errors stop the publish before state validation, so ValidateState only runs on
            // a changeset that applied without errors.
            if (_applyErrors.Count > 0)
            {
                Logger.LogError(ApplyErrors);
                var response = CreateResponse(PublishChangesetResultCode.ApplyErrors, ApplyErrors);
                response.ApplyErrors.AddRange(_applyErrors);
                return response;
            }

            ValidateState();

            // State validation failures reuse the SettingsValidationErrors result code and the
            // ValidationErrors list; only the message text tells them apart from server errors.
            if (_stateValidationErrors.Count > 0)
            {
                Logger.LogError(StateValidationErrors);
                var reponse = CreateResponse(PublishChangesetResultCode.SettingsValidationErrors, StateValidationErrors);
                reponse.ValidationErrors.AddRange(_stateValidationErrors);
                return reponse;
            }

            Logger.LogDebug("Reporting changeset published event.");
            // The published event is reported only after every check has passed, and it is marked
            // Processed straight away.
            State.ReportEvent(new ChangesetPublishedEvent(_changeset), JournalEntryStatus.Processed);
            Logger.LogInformation("Changeset published successfully.");

            return CreateResponse(PublishChangesetResultCode.Success);
        }

        /// <inheritdoc />
        protected override async Task<object> HandleCoreAsync()
        {
            // End of day is checked first; the refusal sends raw code 106 to the requester and
            // returns InternalError to the messaging framework.
            if (_posWindowsClient.EndOfDayRunning)
            {
                Logger.LogWarning("Currently running end of day.");
                await SendResponseAsync(CreateResponse(106)).ConfigureAwait(false);
                return new MessageReplyBody(ResultCode.InternalError);
            }

            if (_processingChangeset)
            {
                Logger.LogWarning("Currently processing another publish changeset request.");
                await SendResponseAsync(CreateResponse(PublishChangesetResultCode.AlreadyProcessingRequest)).ConfigureAwait(false);
                return new MessageReplyBody(ResultCode.InternalError);
            }

            // Requests that passed the flag check before the flag was set wait here and then run
            // one after another.
            await _semaphoreSlim.WaitAsync();
            try
            {
                // Prevent multiple requests from being processed at the same time.
                if (_processingChangeset)
                {
                    Logger.LogWarning("Currently processing another publish changeset request.");
                    await SendResponseAsync(CreateResponse(PublishChangesetResultCode.AlreadyProcessingRequest));
                    return new MessageReplyBody(ResultCode.InternalError);
                }

                var oldScope = new Dictionary<string, object>();

                // When a different changeset id is recorded, it is added to the logging scope for
                // this request's log entries.
                if (_currentlyProcessingChangesetId.HasValue && _currentlyProcessingChangesetId != Message.ChangesetId)
                {
                    oldScope.Add("CurrentlyProcessingChangesetId", _currentlyProcessingChangesetId);
                }

                // using var keeps the scope open until the method returns, so it covers the
                // publish and its replies.
                using var oldScopeDisposable = Logger.BeginScope(oldScope);
                _processingChangeset = true;
                _currentlyProcessingChangesetId = Message.ChangesetId;
                Logger.LogDebug("Publishing changeset.");

                try
                {
                    var response = ExecuteCore();
                    await SendResponseAsync(response).ConfigureAwait(false);

                    // The register client is notified only after the success reply has been sent;
                    // if it throws, the catch below sends a second reply with the unexpected-error
                    // message.
                    if (response.ResultCode == PublishChangesetResultCode.Success)
                    {
                        _registerClient.HandleChangesetPublish(_changeset);
                    }

                    // Success here means a reply was sent. Failures that ExecuteCore reports
                    // inside the response still return Success; only refusals and exceptions
                    // return InternalError.
                    return new MessageReplyBody(ResultCode.Success);
                }
                catch (Exception e)
                {
                    Logger.LogCritical(e, "Unexpected error in ExecuteCore.");
                    await SendResponseAsync(CreateResponse(1, "Unexpected error.")).ConfigureAwait(false);
                    return new MessageReplyBody(ResultCode.InternalError);
                }
                finally
                {
                    // Cleared before the semaphore is released in the outer finally, so the next
                    // waiting request sees no publish in progress.
                    _processingChangeset = false;
                    _currentlyProcessingChangesetId = null;
                }
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <inheritdoc />
        protected override Dictionary<string, object> GetLoggingScope(PublishChangesetRequest message, IState state)
        {
            // Every log entry for the request is tagged with the requested changeset id.
            return new Dictionary<string, object>
            {
                { "ChangesetId", Message.ChangesetId }
            };
        }

        private async Task SendResponseAsync(PublishChangesetResponse response)
        {
            // The reply carries the incoming message's correlation id, so the requester can pair
            // it with its request.
            var message = Syrator.Messaging.Sqs.Message.Create(response).SetCorrelationId(MessageReceipt.Message.CorrelationId);

            try
            {
                // The reply queue is resolved through the context's provider on each send.
                var queue = await Context.ReplyQueueProvider.GetMessageQueueAsync().ConfigureAwait(false);

                await queue.SendAsync(message).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Send failures are logged and swallowed, so callers carry on as if the reply went
                // out; this scope adds the correlation and location ids to that critical entry.
                var scope = new[]
                {
                    new NameValuePair("correlationId", MessageReceipt.Message.CorrelationId),
                    new NameValuePair("locationId", Settings.LocationId.ToString())
                };

                using (Logger.BeginScope(scope))
                {
                    Logger.LogCritical(e, FailedToSendReply);
                }
            }
        }

        private void ValidateState()
        {
            Logger.LogDebug("Validating state.");
            // Passes the changeset, the pre-apply snapshot, the applied copy and the live State to
            // the validators.
            var args = new ChangesetApplyStateValidatorArgs(_changeset, _settingsBeforeApply, _settingsAfterApply, State);

            // Validation runs under State.LockObject, so other code taking the same lock cannot
            // run alongside it while State is read.
            lock (State.LockObject)
            {
                _stateValidationErrors = _validationProcessor.ValidateState(args);
            }
        }
    }
}
