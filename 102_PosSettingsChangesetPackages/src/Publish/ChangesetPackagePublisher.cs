/*
 * Checks a changeset package against one location by applying it on trial and reports the outcome
 * as package status details. Publish builds one changeset from the package using the ids in
 * PublishedChangesetIds. ApplyChangeset then applies it first to node settings converted from the
 * location settings and, only if that passes, to the shared DataSet under its lock. Both stages
 * clone and convert the changeset, execute an apply task, validate the result and revert the task.
 * The ChangesetPackagePublisherArg given to the constructor is shared state: it supplies the
 * settings, dataset and id lists, and receives the ChangesetPublishedEvent when the whole run
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Services;
using Pos.Changesets.State.Validation;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Apply;
using Pos.Settings.Changes.Conversion;
using Pos.Settings.Changesets;
using Pos.Settings.ErrorResolution;
using Pos.Settings.Translation.Changesets;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Messages;
using Pos.State;
using Pos.State.Events;
using ChangesetService.Contracts;
using ChangesetService.Contracts.ChangesetPackage;
using Syrator.FeatureFlags.Abstractions;
using Changeset = Pos.Settings.Changes.Changeset;
using ChangesetApplyError = ChangesetService.Contracts.ChangesetApplyError;

using ChangesetPublishStatus = ChangesetService.Contracts.ChangesetPublishStatus;
namespace Pos.Settings.ChangesetPackages.Publish
{
	public class ChangesetPackagePublisher : IChangesetPackagePublisher
	{
        private readonly ChangesetPackagePublisherArg _publisherArg;
        private readonly IChangesetPreapplyStateValidationProcessor _statePreapplyStateValidationProcessor;

        private readonly IChangesetApplyStateValidationProcessor _stateValidationProcessor;

        public ChangesetPackagePublisher(ChangesetPackagePublisherArg arg, IChangesetApplyStateValidationProcessor stateValidationProcessor, IChangesetPreapplyStateValidationProcessor statePreapplyStateValidationProcessor)
        {
            _publisherArg = arg;
            _stateValidationProcessor = stateValidationProcessor;
            // Only this dependency is null-checked here; the other two are stored as given.
            _statePreapplyStateValidationProcessor = statePreapplyStateValidationProcessor ?? throw new ArgumentNullException(nameof(statePreapplyStateValidationProcessor));
        }

        #region IChangesetPackagePublisher Methods

        public PackageStatusDetails Publish(ChangesetPackage package)
        {
            // Every path below overwrites Status. The helper is used so the message and all
            // collections start empty rather than null, which the ChangesetsStatus.Add further
            // down relies on.
            var details = CreatePackageStatusDetails(PackageLocationStatus.LocationError);

            var changesetIds = _publisherArg.PublishedChangesetIds.ToArray();
            var changeset = package.Changesets.AsSingleChangeset(changesetIds);
            // These are the package ids not in PublishedChangesetIds: package ids {1, 2, 3} with
            // published {2} give [1, 3]. They are used only in the success event.
            var failedChangesetIds = package.Changesets.GetChangesetIds().Except(changesetIds).ToList();

            // An empty merged changeset counts as success with a skip message; nothing is applied
            // and no event is set.
            if (!changeset.Items.Any())
            {
                details.Status = PackageLocationStatus.Success;
                details.Message = $"Skipped: Package already published";
                return details;
            }

            // The mapped changeset is passed by reference, and ApplyToSettings may append
            // auto-resolved items to it, so the event built on success includes those fixes.
            var settingsChangeset = ChangesetPackageHandlerHelper.MapCS2SettingsChangeset(changeset);
            var error = ApplyChangeset(settingsChangeset, package.AutoResolveErrors);

            if (error != null)
            {
                // ValidationError and ApplyError each keep their own status; any other code
                // becomes the generic Error status.
                if (error.Code == ChangesetLocationErrorCode.ValidationError)
                {
                    details.Status = PackageLocationStatus.ValidationError;
                }
                else if (error.Code == ChangesetLocationErrorCode.ApplyError)
                {
                    details.Status = PackageLocationStatus.ApplyError;
                }
                else
                {
                    details.Status = PackageLocationStatus.Error;
                }

                details.ValidationWarnings = error.ValidateWarnings;
                details.ValidationErrors = error.ValidateErrors;

                if (error.ApplyErrors != null && error.ApplyErrors.Any())
                {
                    var failedChangesetsStatus = ChangesetPackageHandlerHelper.MapChangesetApplyErrors(error, package);
                    foreach (var failedChangeset in failedChangesetsStatus)
                    {
                        // A changeset id that is already present is skipped, since Dictionary.Add
                        // throws on a duplicate key; the first status for an id wins.
                        if (!details.ChangesetsStatus.ContainsKey(failedChangeset.Key))
                        {
                            details.ChangesetsStatus.Add(failedChangeset.Key, failedChangeset.Value);
                        }
                    }
                }

                details.ErrorCode = ChangesetPackageHandlerHelper.MapSettings2CSErrorCode(error.Code);
                
                if (error.ApplyErrors != null)
                {
                    details.ApplyErrors = error.ApplyErrors.Select(ChangesetPackageHandlerHelper.MapSettings2CSApplyErrors).ToList();
                }
            }
            else
            {
                //Clone so when converting the settings we have old FutureDateString properties still
                var originalChangeset = settingsChangeset.Clone();
                // This is the same clone, translate and convert sequence as ApplyToState, so the
                // event carries the changeset in the form that was checked against the state.
                ChangesetTranslator.ToLocationSettings(originalChangeset);
                ChangesetConversionManager.Convert(originalChangeset, null);

                // The event is not returned; it is stored on the shared arg object and replaces
                // any earlier one.
                _publisherArg.ChangesetPublishedEvent = new ChangesetPublishedEvent(originalChangeset, package.Id, failedChangesetIds);

                details.Status = PackageLocationStatus.Success;
            }
            return details;
        }      

        public ChangesetLocationError ApplyChangeset(Changeset changeset, bool autoResolveErrors)

        {
            ChangesetLocationError settingsError = null, stateError = null;

            // A fresh conversion is built on each call and is the target of the settings stage.
            var nodeSettings = ChangesetPackageHandlerHelper.ConvertLocationToNodeSettings(_publisherArg.LocationSettings);
            settingsError = ApplyToSettings(nodeSettings, changeset, autoResolveErrors);

            //If successful validation in memory, then try applying and validating in State.
            if (settingsError is null)
            {
                // The state is touched only after the settings stage passes, and it receives the
                // same changeset, which may now hold auto-resolved items.
                stateError = ApplyToState(_publisherArg.DataSet, changeset);
            }

            // At most one of the two errors is non-null, because the state stage is skipped when
            // the settings stage fails.
            return settingsError ?? stateError;


        }

        public ChangesetLocationError ApplyToSettings(NodeSettings nodeSettings, Changeset changeset,
            bool autoResolveError = false)
        {
            var locationId = _publisherArg.LocationSettings.LocationId;

            //Clone so when converting the settings we have old FutureDateString properties still
            var originalChangeset = changeset.Clone();

            //Convert the settings so that we match the payload of the filters when we do our validation.
            ChangesetConversionManager.Convert(originalChangeset, null);

            //Create Task to apply the changeset to the settings
            var applyChangesetTask = new ChangesetApplyTask(originalChangeset, nodeSettings,
                ChangesetApplyOptions.Lexicographical);
            // The settings apply uses Lexicographical ordering, while the state apply uses
            // ChangesetApplyOptions.None.
            var applyErrors = applyChangesetTask.Execute();

            //If we cannot apply the changeset then lets revert and stop the process.
            if (applyErrors.Any())
            {
                applyChangesetTask.Revert();
                // Apply failures return with ApplyError before any validation runs.
                return new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ApplyError, applyErrors);
            }

            //Apply successful, make sure the applied settings are valid
            var validateResult = VerifySettingsAfterChangesetApplied(nodeSettings, originalChangeset, autoResolveError);

            //Add the items to the original changeset in the case we needed to resolve issues.
            changeset.Items.AddRange(validateResult.Items);
            // Revert runs after validation, so validation sees the applied settings; the resolved
            // items were appended to the caller's changeset, not to the converted clone.
            applyChangesetTask.Revert();
            // This is null when validation passed or when auto-resolution succeeded.
            return validateResult.Error;

        }

        public ChangesetLocationError ApplyToState(DataSet state, Changeset changeset)
        {
            var locationId = _publisherArg.LocationSettings.LocationId;

            //Clone so when converting the settings we have old FutureDateString properties still
            var originalChangeset = changeset.Clone();

            // Unlike ApplyToSettings, the state path translates to location settings before
            // converting.
            ChangesetTranslator.ToLocationSettings(originalChangeset);
            ChangesetConversionManager.Convert(originalChangeset, null);

            // The lock covers the snapshot, apply, validation and revert, so other code locking
            // the same object never sees the changeset half-applied.
            lock (state.LockObject)
            {

                // This snapshot of the state before the apply is the before image given to both
                // validators.
                var originalStateClone = ((LocationSettings)state).BinaryClone();

                // Pre-apply validation gets the caller's unconverted changeset, not
                // originalChangeset, along with the live state and the snapshot.
                var preApplyErrorMessages = _statePreapplyStateValidationProcessor.ValidateState(changeset, state, originalStateClone);

                var applyChangesetTask = new ChangesetApplyTask(originalChangeset, state, ChangesetApplyOptions.None);
                var applyErrors = applyChangesetTask.Execute();

                if (applyErrors.Count > 0)
                {
                    applyChangesetTask.Revert();
                    // A failed apply on the state is reported with the ValidationError code,
                    // whereas the settings stage uses ApplyError.
                    return new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ValidationError, applyErrors);
                }

                // The arguments carry the converted changeset, the before snapshot, a second
                // snapshot taken after the apply, and the live state.
                var args = new ChangesetApplyStateValidatorArgs(originalChangeset, originalStateClone,
                    ((LocationSettings)state).BinaryClone(), state);
                var applyErrorMessages = _stateValidationProcessor.ValidateState(args);

                // Pre-apply and post-apply messages are reported together as errors, and the
                // warning list is passed empty.
                preApplyErrorMessages.AddRange(applyErrorMessages);

                if (preApplyErrorMessages.Any())
                {
                    applyChangesetTask.Revert();
                    return new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ValidationError,
                        preApplyErrorMessages, new List<string>());
                }

                // Every return inside the lock calls Revert, so the state is only checked here;
                // null means no errors were found.
                applyChangesetTask.Revert();
                return null;
            }
        }

        public ValidateSettingsResult VerifySettingsAfterChangesetApplied(NodeSettings nodeSettings,
            Changeset changeset, bool autoResolveValidationErrors = false)
        {
            var result = new ValidateSettingsResult();

            // The id lists from the arg feed the validator factory, which the resolve task reuses.
            var nodeSettingsFactory = new NodeSettingsValidatorFactory(nodeSettings, _publisherArg.WebContentIds,
                _publisherArg.ImageIds, _publisherArg.LocationIds,
                _publisherArg.SoundIds);

            // The feature flag factory is taken from the global service provider, not from the
            // constructor.
            var featureFlagServiceFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IFeatureFlagServiceFactory>();

            var validateSettingsTask = new ValidateNodeSettingsTask(nodeSettings, nodeSettingsFactory,
                featureFlagServiceFactory, _publisherArg.GroupId);

            validateSettingsTask.Execute();

            // Only errors enter this branch; with warnings alone the result has no Error, and the
            // warnings are not reported.
            if (validateSettingsTask.ErrorCount > 0)
            {
                //Create new Validate Task that can resolve the setting issues
                if (autoResolveValidationErrors)
                {
                    // Tracking starts before resolution so that GenerateChangesetTask can turn the
                    // fixes made to nodeSettings into changeset items.
                    ChangesetGenerator.TrackSettings(nodeSettings);
                    var fixErrorsTask = new ResolveValidationErrorsTask(validateSettingsTask.ValidationMessages,
                        nodeSettings, nodeSettingsFactory,
                        featureFlagServiceFactory, _publisherArg.GroupId);
                    var success = fixErrorsTask.Execute();

                    if (success)
                    {
                        var generateChangesetTask = new GenerateChangesetTask(nodeSettings);
                        generateChangesetTask.Execute();

                        if (generateChangesetTask.Changeset.Items.Count > 0)
                        {
                            result.Items.AddRange(generateChangesetTask.Changeset.Items);
                        }   

                        // A successful resolution returns without an Error, even when no items
                        // were generated.
                        return result;
                    }
                }

                // This point is reached when auto-resolution is off or failed, and it reports the
                // original validation messages.
                ProcessValidationMessages(validateSettingsTask.ValidationMessages, nodeSettings, out var warnings, out var errors);
                var locationId = _publisherArg.LocationSettings.LocationId;
                // Settings validation failures use the ApplyError code, so Publish reports them
                // with the ApplyError status.
                result.Error = new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ApplyError,
                    errors, warnings);
            }

            return result;
        }

        #endregion

        #region Private Methods

        private void ProcessValidationMessages(
            IEnumerable<ValidationMessage> messages,
            NodeSettings settings,
            out List<string> warnings,
            out List<string> errors)
        {
            var processor = new ValidationMessageProcessor(settings);

            warnings = new List<string>();
            errors = new List<string>();

            foreach (var message in messages)
            {
                var source = processor.GetSourceText(message.Source);
                var userMessage = processor.GetUserMessage(message);
                // The text is the source, a colon, two spaces and then the user message; messages
                // with a severity other than Error or Warning are dropped.
                var fullMessage = source + ":  " + userMessage;

                if (message.Severity == ValidationMessageSeverity.Error)
                {
                    errors.Add(fullMessage);
                }
                else if (message.Severity == ValidationMessageSeverity.Warning)
                {
                    warnings.Add(fullMessage);
                }
            }
        }

        private PackageStatusDetails CreatePackageStatusDetails(PackageLocationStatus status)
        {
            // Status is set both by the constructor and by the initializer; ErrorCode stays
            // Unknown until Publish maps a real error.
            var details = new PackageStatusDetails(status)
            {
                Status = status,
                ErrorCode = ChangesetLocationPublishErrorCode.Unknown,
                ApplyErrors = new List<ChangesetApplyError>(),
                Message = string.Empty,
                ValidationWarnings = new List<string>(),
                ValidationErrors = new List<string>(),
                ChangesetsStatus = new Dictionary<int, ChangesetPublishStatus>()
            };

            return details;
        }

        #endregion
    }
}
