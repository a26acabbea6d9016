/*
 * Handles a request to validate the changeset packages waiting at this location. It first
 * acknowledges the message. It then declines if end-of-day is running or if another package
 * operation holds the factory's processing flag. Otherwise it validates each pending package in
 * turn and submits one status per package through the package handler API. The factory's Lock and
 * IsProcessing flag guard the work: the flag is set before validation and cleared in a finally
 * block. Validation results carry forward, so the settings and data set from a successful package
 * become the starting point for the next one, and covered changeset ids accumulate for later
 * validators.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.Register.ChangesetPackages;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Settings;
using Pos.Settings.ChangesetPackages.Validation;
using Pos.State;
using Pos.State.Events;
using Pos.Utilities;
using Pos.Windows;
using ChangesetService.Contracts;
using ChangesetService.Contracts.ChangesetPackage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrator;
using Syrator.Messaging.Sqs;
using PackageStatusDetails = ChangesetService.Contracts.ChangesetPackage.PackageStatusDetails;

namespace Pos.Register.Messaging.Handlers
{
    public class PackageValidateRequestHandler : MessageHandler<LocationValidatePackageRequest>
    {
        #region Construction and Destruction

        public PackageValidateRequestHandler(
            IMessageHandlerContext context,
            IChangesetPackageFactory changesetPackageFactory,
            IChangesetPackageHandlerAPI changesetPackageHandlerApi,
            ILocationSettingsService locationSettingsService,
            IPosWindowsClient posWindowsClient,
            ILoggerFactory loggerFactory) : base(loggerFactory, context, false)
        {
            _changesetPackageFactory = changesetPackageFactory.ArgumentNotNull(nameof(changesetPackageFactory));
            _changesetPackageHandlerApi = changesetPackageHandlerApi.ArgumentNotNull(nameof(changesetPackageHandlerApi));
            _locationSettingsService = locationSettingsService.ArgumentNotNull(nameof(locationSettingsService));
            _posWindowsClient = posWindowsClient.ArgumentNotNull(nameof(posWindowsClient));
        }

        #endregion

        #region MessageHandler<LocationValidatePackageRequest> Members

        /// <summary>
        /// The acknowledgement goes out before any readiness check, so the requester gets one even
        /// when the request is then declined with NotSupported.
        /// </summary>
        protected override async Task<object> HandleCoreAsync()
        {
            Logger.LogInformation("+PackageValidateRequestHandler.HandleCoreAsync()");

            await SendAcknowledgementAsync().ConfigureAwait(false);

            if (!IsRegisterReadyToValidateRequest())
            {
                Logger.LogWarning("Register is not ready to validate packages.");
                Logger.LogInformation("-PackageValidateRequestHandler.HandleCoreAsync()");
                return new MessageReplyBody(ResultCode.NotSupported);
            }

            // Testing and setting IsProcessing inside the same lock keeps two concurrent handlers
            // from both seeing false and running at once.
            lock (_changesetPackageFactory.Lock)
            {
                LogObject("IsProcessing", _changesetPackageFactory.IsProcessing);
                if (_changesetPackageFactory.IsProcessing)
                {
                    Logger.LogInformation("-PackageValidateRequestHandler.HandleCoreAsync()");
                    // When busy, the message is kept from being deleted from the queue, so it can
                    // be received again rather than lost.
                    MessageReceipt.DeleteMessageFromQueue = false;
                    return new MessageReplyBody(ResultCode.NotSupported);
                }

                _changesetPackageFactory.IsProcessing = true;
            }

            try
            {
                var response = CreatePackageValidateResponse();
                var pendingPackages = GetPendingPublishPackages().ToArray();
                // The response here has an empty Status map, so the submit call below sends
                // nothing. The result is still NotSupported.
                if (!pendingPackages.Any())
                {
                    Logger.LogWarning("pendingPackages is empty.");
                    Logger.LogWarning(string.Format(EditorCaptions.ChangesetPackage_NoPendingPackagesForValidation, Message.CorrelationId));
                    SubmitLocationValidatePackageResponse(response);
                    Logger.LogInformation("-PackageValidateRequestHandler.HandleCoreAsync()");
                    return new MessageReplyBody(ResultCode.NotSupported);
                }

                Logger.LogInformation($"{nameof(pendingPackages)} contains {pendingPackages.Length} package(s) to be validated.");

                ExecuteCore(response, pendingPackages);
                SubmitLocationValidatePackageResponse(response);
            }
            finally
            {
                // Clearing the flag in finally covers exceptions from validation or submission.
                // Without it, every later request would be refused as busy.
                lock (_changesetPackageFactory.Lock)
                {
                    _changesetPackageFactory.IsProcessing = false;
                }
            }

            Logger.LogInformation("-PackageValidateRequestHandler.HandleCoreAsync()");
            return new MessageReplyBody(ResultCode.Success);
        }

        #endregion

        #region Private Methods and Operators

        /// <summary>
        /// Replies with a small { ack: true } body under the incoming correlation id. Send failures
        /// are logged by SendResponseAsync, not thrown.
        /// </summary>
        public async Task SendAcknowledgementAsync()
        {
            await SendResponseAsync(JObject.Parse("{ 'ack':true }")).ConfigureAwait(false);
        }

        /// <summary>
        /// Validates packages in the order given, each with freshly prepared arguments. The same
        /// HashSet instance is handed to every validator. Example: if package A covers changesets 1
        /// and 2 and validates without throwing, package B's validator sees ProcessedChangesetIds
        /// {1, 2}.
        /// </summary>
        private void ExecuteCore(LocationValidatePackageResponse response, IEnumerable<ChangesetPackage> pendingPackages)
        {
            var processedChangesetIds = new HashSet<int>();
            foreach (var package in pendingPackages)
            {
                LogObject(nameof(package), package);

                try
                {
                    var validatorArg = PrepareValidationArguments(processedChangesetIds);
                    var validator = _changesetPackageFactory.CreateValidator(validatorArg);
                    var result = validator.Validate(package);

                    // ValidatedWithErrors still keeps the location settings for later packages,
                    // but only a fully Validated result keeps the data set. Any other status
                    // leaves both fields as they were.
                    if (result.Status == PackageLocationStatus.Validated ||
                        result.Status == PackageLocationStatus.ValidatedWithErrors)
                    {
                        _locationSettings = validatorArg.LocationSettings;
                        if (result.Status == PackageLocationStatus.Validated)
                        {
                            _state = validatorArg.State;
                        }
                    }

                    // Assigning through the indexer means a package id that appears twice keeps
                    // only its last result.
                    response.Status[package.Id] = result;

                    // Ids are added only after a validation that did not throw. A failed package's
                    // changesets never count as processed.
                    processedChangesetIds.UnionWith(package.Changesets.Select(x => x.Key));
                }
                catch (Exception exception)
                {
                    Logger.LogError($"{nameof(exception)}:{exception}");
                    // An exception becomes a ValidationError entry for that package, and the loop
                    // moves on to the rest.
                    var result = CreatePackageStatusDetails(PackageLocationStatus.ValidationError, exception.Message);
                    response.Status[package.Id] = result;

                    Logger.LogError(string.Format(EditorCaptions.ChangesetPackage_FailedToValidate, package.Id), exception);
                }
            }
        }

        /// <summary>
        /// Builds a status with empty collections and the Apply error code. It is used only for
        /// packages whose validation threw.
        /// </summary>
        private PackageStatusDetails CreatePackageStatusDetails(PackageLocationStatus status, string message)
        {
            var packageStatusDetails = new PackageStatusDetails(status)
            {
                ApplyErrors = new List<ChangesetApplyError>(),
                ChangesetsStatus = new Dictionary<int, ChangesetPublishStatus>(),
                ErrorCode = ChangesetLocationPublishErrorCode.Apply,
                Message = message,
                ValidationWarnings = new List<string>(),
                ValidationErrors = new List<string>()
            };

            LogObject(nameof(packageStatusDetails), packageStatusDetails);

            return packageStatusDetails;
        }

        /// <summary>
        /// Copies the request's context fields onto the response so the reply matches the request.
        /// Status starts empty and is filled per package by ExecuteCore.
        /// </summary>
        private LocationValidatePackageResponse CreatePackageValidateResponse()
        {
            var response = new LocationValidatePackageResponse
            {
                Context = new CommonContext
                {
                    ContextGroupId = Message.ContextGroupId,
                    ContextIsRetry = Message.ContextIsRetry,
                    ContextLocationId = Message.ContextLocationId,
                    ContextPackageSearchLimitedToDate = Message.ContextPackageSearchLimitedToDate,
                    ContextPackageSearchLimitedToPackageId = Message.ContextPackageSearchLimitedToPackageId,
                    ContextQueryScope = Message.ContextQueryScope,
                    CorrelationId = Message.CorrelationId,
                    Operation = Message.Operation,
                    Timestamp = Message.Timestamp
                },
                Status = new Dictionary<Guid, PackageStatusDetails>()
            };

            return response;
        }

        /// <summary>
        /// The pending-package query uses the register state's current business date together with
        /// the whole incoming message.
        /// </summary>
        private IEnumerable<ChangesetPackage> GetPendingPublishPackages()
        {
            var businessDate = Context.State.BusinessDate;
            LogObject(nameof(businessDate), businessDate);

            return _changesetPackageHandlerApi
                .GetPendingPublishPackages(businessDate, Message);
        }

        /// <summary>
        /// End-of-day is the only condition checked. Any other state counts as ready.
        /// </summary>
        private bool IsRegisterReadyToValidateRequest()
        {
            if (_posWindowsClient.EndOfDayRunning)
            {
                Logger.LogError("Register is running EoD");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the value as JSON, or the text null when there is none.
        /// </summary>
        private void LogObject(string name, object @object)
        {
            Logger.LogInformation(name + ":" + (@object != null ? JsonConvert.SerializeObject(@object) : "null"));
        }

        /// <summary>
        /// Falls back to the client interface as the data set, and to freshly loaded settings with
        /// changes, until an earlier package's validation has stored its own. The context's id
        /// collections are copied into new lists for each call.
        /// </summary>
        private ChangesetPackageValidatorArg PrepareValidationArguments(HashSet<int> processedChangesetIds)
        {
            LogObject(nameof(processedChangesetIds), processedChangesetIds);

            var clientInterface = PosWindowsClient.ClientInterface;
            var context = clientInterface.GetValidateNodeSettingsContext();

            var validatorArg = new ChangesetPackageValidatorArg
            {
                DataSet = _state ?? clientInterface,
                LocationSettings = _locationSettings ?? _locationSettingsService.LoadWithChanges(),
                ImageIds = context.ImageIds.ToList(),
                SoundIds = context.SoundIds.ToList(),
                WebContentIds = context.WebContentIds.ToList(),
                LocationIds = context.LocationIds.ToList(),
                GroupId = context.GroupId,
                ProcessedChangesetIds = processedChangesetIds
            };

            return validatorArg;
        }

        private Task SendResponseAsync(object response)
        {
            // A local async function holds the work, so the returned task carries the whole
            // logging and sending sequence.
            async Task ExecuteAsync()
            {
                LogObject("response", response);

                var message = Syrator.Messaging.Sqs.Message.Create(response)
                    .SetCorrelationId(MessageReceipt.Message.CorrelationId);

                LogObject("message", message);

                try
                {
                    // The reply queue is fetched first, then the message is sent on it. Both steps
                    // are awaited inside the try, so a failure in either is caught below.
                    await (await Context.ReplyQueueProvider.GetMessageQueueAsync()
                        .ConfigureAwait(false))
                        .SendAsync(message)
                        .ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // Failures are logged as critical, with correlation and location ids in the
                    // scope, and are not rethrown. Callers therefore see a completed task even
                    // when sending failed.
                    using (Logger.BeginScope(new[]
                    {
                        new NameValuePair("correlationId", MessageReceipt.Message.CorrelationId),
                        new NameValuePair("locationId", Settings.LocationId.ToString())
                    }))
                    {
                        Logger.LogCritical(e, EditorCaptions.ChangesetPackage_FailedToSendResponse);
                    }
                }
            }

            return ExecuteAsync();
        }

        private void SubmitLocationValidatePackageResponse(ILocationValidatePackageResponse response)
        {
            // Submission happens only when at least one package status was recorded.
            if (!response.Status.IsNullOrEmpty())
            {
                LogObject(nameof(response), response);
                var resultStatus = _changesetPackageHandlerApi.SubmitLocationValidatePackageResponse(response);
                LogObject(nameof(resultStatus), resultStatus);
            }
        }

        #endregion

        #region Fields

        private readonly IChangesetPackageFactory _changesetPackageFactory;
        private readonly IChangesetPackageHandlerAPI _changesetPackageHandlerApi;
        /// <summary>
        /// Set by ExecuteCore after a Validated or ValidatedWithErrors result and read by
        /// PrepareValidationArguments for the next package.
        /// </summary>
        private ILocationSettings _locationSettings;
        private readonly ILocationSettingsService _locationSettingsService;
        private readonly IPosWindowsClient _posWindowsClient;
        /// <summary>
        /// Set only after a fully Validated result. While null, validation runs against the client
        /// interface instead.
        /// </summary>
        private DataSet _state;

        #endregion
    }
}
