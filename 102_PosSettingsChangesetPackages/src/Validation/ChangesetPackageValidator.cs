/*
 * Validates a changeset package for one location by trial-applying it and then reverting. Validate
 * merges the package into one changeset. It checks that changeset against a copy of the location's
 * settings, and for immediate publish also against the live state. It then turns any
 * ChangesetLocationError into a PackageStatusDetails. The settings path converts the changeset,
 * applies it and runs node settings validation, with optional automatic error resolution. The
 * state path applies under the state's lock and runs the injected state validation processor.
 * Results are written back into the shared ChangesetPackageValidatorArg, so the next Validate call
 * starts from the settings the previous one produced.
 */
using Pos.Changesets.State.Validation;
using ChangesetService.Contracts;
using ChangesetService.Contracts.ChangesetPackage;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Apply;
using Pos.Settings.Changes.Conversion;
using Pos.Settings.Changesets;
using Pos.Settings.ErrorResolution;
using Pos.Settings.Translation.Changesets;
using Pos.Settings.Translation.Settings;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Messages;
using Pos.State;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Services;
using System.Collections.Generic;
using System.Linq;

using ChangesetPublishStatus = ChangesetService.Contracts.ChangesetPublishStatus;
namespace Pos.Settings.ChangesetPackages.Validation
{
    public class ChangesetPackageValidator : IChangesetPackageValidator
    {
        /// <summary>
        /// Shared input and output: Validate reads its settings, id lists and processed ids, and
        /// overwrites its LocationSettings and State.
        /// </summary>
        private readonly ChangesetPackageValidatorArg _validatorArg;
        private readonly IChangesetApplyStateValidationProcessor _stateValidationProcessor;

        public ChangesetPackageValidator(ChangesetPackageValidatorArg arg, IChangesetApplyStateValidationProcessor stateValidationProcessor)
        {
            _validatorArg = arg;
            _stateValidationProcessor = stateValidationProcessor;
        }

        /// <summary>
        /// Converts the changesets inside the package into a single changeset and then validates
        /// </summary>
        /// <param name="package">The package of changesets to validate</param>
        /// <returns>Status details of the validation</returns>
        public PackageStatusDetails Validate(ChangesetPackage package)
        {
            var statusDetails = CreatePackageStatusDetails(PackageLocationStatus.Validating);

            ChangesetService.Contracts.Changeset changeset;
            // The package's changesets are merged into one, passing the ids recorded in
            // ProcessedChangesetIds. An empty merged result means nothing is left to publish, so
            // validation is skipped and the package is reported as Validated.
            var packageArray = _validatorArg.ProcessedChangesetIds.ToArray();
            changeset = package.Changesets.AsSingleChangeset(packageArray);
            if (!changeset.Items.Any())
            {
                statusDetails.Status = PackageLocationStatus.Validated;
                statusDetails.Message = "Skipped: Package already published";
                return statusDetails;
            }

            var settingsChangeset = ChangesetPackageHandlerHelper.MapCS2SettingsChangeset(changeset);

            // Immediate publish also checks the live state; future publish checks only the
            // settings.
            var valSettingsResult = package.IsImmediatePublish
                ? ValidatePackageForImmediatePublish(settingsChangeset, package.AutoResolveErrors)
                : ValidatePackageForFuturePublish(settingsChangeset, package.AutoResolveErrors);

            // These are copied back whether or not validation passed. A failed settings result
            // leaves LocationSettings unset, and the future path never sets State, so both may
            // become null here.
            _validatorArg.LocationSettings = valSettingsResult.LocationSettings;
            _validatorArg.State = valSettingsResult.State;

            if (valSettingsResult.Error != null)
            {
                // Only the state path yields StateValidationFailed. Settings apply errors and
                // settings validation errors both carry ApplyFailed. Any other code maps to
                // ValidationFailed.
                if (valSettingsResult.Error.Code == ChangesetLocationErrorCode.StateValidationFailed)
                {
                    statusDetails.Status = PackageLocationStatus.StateValidationFailed;
                }
                else if (valSettingsResult.Error.Code == ChangesetLocationErrorCode.ApplyFailed)
                {
                    statusDetails.Status = PackageLocationStatus.ApplyFailed;
                }
                else
                {
                    statusDetails.Status = PackageLocationStatus.ValidationFailed;
                }
                statusDetails.ValidationWarnings = valSettingsResult.Error.ValidateWarnings;
                statusDetails.ValidationErrors = valSettingsResult.Error.ValidateErrors;

                // For example, if one failed item appears in changesets 3 and 5 and another
                // appears in 5, the helper yields 3, 5, 5. The ContainsKey check keeps one
                // ApplyingFailed entry per changeset.
                if (valSettingsResult.Error.ApplyErrors?.Any() == true)
                {
                    var changesetApplyErrors = ChangesetPackageHandlerHelper.MapChangesetApplyErrors(valSettingsResult.Error, package);
                    foreach (var changesetApplyError in changesetApplyErrors)
                    {
                        if (!statusDetails.ChangesetsStatus.ContainsKey(changesetApplyError.Key))
                        {
                            statusDetails.ChangesetsStatus.Add(changesetApplyError.Key, changesetApplyError.Value);
                        }
                    }
                }

                statusDetails.ErrorCode = ChangesetPackageHandlerHelper.MapSettings2CSErrorCode(valSettingsResult.Error.Code);
                // Each settings apply error is mapped to its contract form. When ApplyErrors is
                // null, the empty list set at creation stays in place.
                if (valSettingsResult.Error.ApplyErrors != null)
                {
                    statusDetails.ApplyErrors = valSettingsResult.Error.ApplyErrors
                        .Select(ChangesetPackageHandlerHelper.MapSettings2CSApplyErrors)
                        .ToList();
                }
            }
            else
            {
                statusDetails.Status = PackageLocationStatus.Validated;
            }
            
            return statusDetails;
        }

        public ValidateSettingsResult ValidatePackageForFuturePublish(Pos.Settings.Changes.Changeset changeset, bool autoResolveErrors)
        {
            // The arg's settings are cloned before conversion, so the trial apply runs on a copy
            // rather than on the object held in the arg.
            var settings = ChangesetPackageHandlerHelper.ConvertLocationToNodeSettings(_validatorArg.LocationSettings.BinaryClone());
            return ValidateAgainstSettings(settings, changeset, autoResolveErrors);
        }

        public ValidateSettingsResult ValidatePackageForImmediatePublish(Pos.Settings.Changes.Changeset changeset, bool autoResolveErrors)
        {
            var result = new ValidateSettingsResult();
            var settings = ChangesetPackageHandlerHelper.ConvertLocationToNodeSettings(_validatorArg.LocationSettings.BinaryClone());

            // State is checked only after the settings pass; a settings error is returned as it
            // is, without touching the live state.
            result = ValidateAgainstSettings(settings, changeset, autoResolveErrors);
            if (result.Error != null)
            {
                return result;
            }

            // Uses DataSet, the live state, not the State property. The state result's error
            // replaces the null settings error, and State is set only when the state checks pass.
            var stateResult = ValidateAgainstState(_validatorArg.DataSet, changeset);
            result.Error = stateResult.Error;
            result.State = stateResult.State;

            return result;
        }

        public ValidateSettingsResult ValidateAgainstSettings(NodeSettings nodeSettings, Pos.Settings.Changes.Changeset changeset, bool autoResolveValidationErrors = false)
        {
            var result = new ValidateSettingsResult();
            var locationId = _validatorArg.LocationSettings.LocationId;
            // Cloned so that conversion, and any resolution items appended during verification,
            // change only the copy and not the caller's changeset.
            var changesetClone = changeset.Clone();

            ChangesetConversionManager.Convert(changesetClone);

            var applyTask = new ChangesetApplyTask(changesetClone, nodeSettings, ChangesetApplyOptions.TriggerSettingsChanged);
            var errors = applyTask.Execute();
            // A failed apply is reverted at once and reported as ApplyFailed with the apply
            // errors, skipping settings validation.
            if (errors.Any())
            {
                applyTask.Revert();
                result.Error = new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ApplyFailed, errors);
                return result;
            }

            // Validates the settings as they stand after the apply. With auto resolution on, this
            // may change nodeSettings and add items to changesetClone.
            result.Error = this.VerifySettingsAfterChangesetApplied(nodeSettings, changesetClone, autoResolveValidationErrors);
            if (result.Error == null)
            {
                // Captured before the revert below, so the result holds the settings with the
                // changeset applied; on error it stays null.
                result.LocationSettings = new NodeToLocationSettingsConverter(nodeSettings, locationId).Execute();
            }

            // Undoes the trial apply on nodeSettings. In both callers nodeSettings was converted
            // from a clone.
            applyTask.Revert();
            return result;
        }

        public ValidateStateResult ValidateAgainstState(DataSet state, Pos.Settings.Changes.Changeset changeset)
        {
            var result = new ValidateStateResult();
            var locationId = _validatorArg.LocationSettings.LocationId;
            var changesetClone = changeset.Clone();

            ChangesetTranslator.ToLocationSettings(changesetClone);

            // The lock is held for the whole apply, validate and revert cycle, so no other holder
            // of this lock sees the state mid-trial.
            lock (state.LockObject)
            {
                // Snapshot taken before the apply. It goes to the processor together with a second
                // clone taken after the apply.
                var locationSettingsClone = ((LocationSettings)state).BinaryClone();

                var applyTask = new ChangesetApplyTask(changesetClone, state, ChangesetApplyOptions.None);
                var errors = applyTask.Execute();
                // Apply errors revert the state and end the check as StateValidationFailed before
                // the processor runs.
                if (errors.Count > 0)
                {
                    applyTask.Revert();

                    result.Error = new ChangesetLocationError(locationId, ChangesetLocationErrorCode.StateValidationFailed, errors);
                    return result;
                }

                var arg = new ChangesetApplyStateValidatorArgs(changesetClone, locationSettingsClone, ((LocationSettings)state).BinaryClone(),
                   state);
                var warnOrErrors = _stateValidationProcessor.ValidateState(arg);

                // Any message the processor returns fails the check, whatever its kind, and is
                // reported with an empty second list.
                if (warnOrErrors.Count > 0)
                {
                    result.Error = new ChangesetLocationError(locationId, ChangesetLocationErrorCode.StateValidationFailed, warnOrErrors,
                        new List<string>());
                }
                else
                {
                    result.State = state;
                }

                applyTask.Revert();

                return result;
            }
        }

        protected ChangesetLocationError VerifySettingsAfterChangesetApplied(NodeSettings nodeSettings, Pos.Settings.Changes.Changeset changeset, bool autoResolveValidationErrors = false)
        {
            var locationId = _validatorArg.LocationSettings.LocationId;

            var validatorFactory = new NodeSettingsValidatorFactory(nodeSettings, _validatorArg.WebContentIds, _validatorArg.ImageIds, _validatorArg.LocationIds, _validatorArg.SoundIds);
            // The feature flag factory is resolved from the global service provider. The
            // validation task and the resolve task both use it.
            var factory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IFeatureFlagServiceFactory>(false);
            var validationTask = new ValidateNodeSettingsTask(nodeSettings, validatorFactory, factory, _validatorArg.GroupId);

            validationTask.Execute();
            // A nonzero ErrorCount leads to resolution or failure. When it is zero, null is
            // returned and any warnings are dropped.
            if (validationTask.ErrorCount > 0)
            {
                // attempt to auto resolve the errors
                if (autoResolveValidationErrors)
                {
                    // Tracking is turned on before the resolver runs. GenerateChangesetTask then
                    // runs on the same settings, and the items it yields are appended to the
                    // changeset.
                    ChangesetGenerator.TrackSettings(nodeSettings, false);
                    var resolveTask = new ResolveValidationErrorsTask(validationTask.ValidationMessages, nodeSettings, validatorFactory, factory, _validatorArg.GroupId);
                    // A successful resolution counts as a pass: null is returned even though the
                    // first validation reported errors.
                    if (resolveTask.Execute())
                    {
                        var genTask = new GenerateChangesetTask(nodeSettings);
                        genTask.Execute();
                        if (genTask.Changeset.Items.Count > 0)
                        {
                            // add resolution changes
                            changeset.Items.AddRange(genTask.Changeset.Items);
                        }

                        return null;
                    }
                }

                // Unresolved or unattempted errors are returned as ApplyFailed, with the formatted
                // errors first and the warnings second.
                List<string> warnings;
                List<string> errors;
                ProcessValidationMessages(validationTask.ValidationMessages, nodeSettings, out warnings, out errors);
                return new ChangesetLocationError(locationId, ChangesetLocationErrorCode.ApplyFailed, errors, warnings);
            }

            return null;
        }

        /// <summary>
        /// Each message becomes "source:  text" with two spaces, resolved through a
        /// ValidationMessageProcessor over the settings. Severities other than Error and Warning
        /// are dropped.
        /// </summary>
        protected void ProcessValidationMessages(IEnumerable<ValidationMessage> messages, NodeSettings settings, out List<string> warnings, out List<string> errors)
        {
            var processor = new ValidationMessageProcessor(settings);
            warnings = new List<string>();
            errors = new List<string>();

            foreach (var message in messages)
            {
                var resultMessage = $"{processor.GetSourceText(message.Source)}:  {processor.GetUserMessage(message)}";
                if (message.Severity == ValidationMessageSeverity.Error)
                {
                    errors.Add(resultMessage);
                }
                else if (message.Severity == ValidationMessageSeverity.Warning)
                {
                    warnings.Add(resultMessage);
                }
            }
        }

        /// <summary>
        /// Every list and the status map start empty and ErrorCode starts as Undefined, so Validate
        /// can fill them without null checks. The status is passed to the constructor and also set
        /// in the initializer.
        /// </summary>
        private PackageStatusDetails CreatePackageStatusDetails(PackageLocationStatus status)
        {
            var statusDetails = new PackageStatusDetails(status)
            {
                Status = status,
                ErrorCode = ChangesetLocationPublishErrorCode.Undefined,
                ApplyErrors = new List<ChangesetService.Contracts.ChangesetApplyError>(),
                Message = string.Empty,
                ValidationWarnings = new List<string>(),
                ValidationErrors = new List<string>(),
                ChangesetsStatus = new Dictionary<int, ChangesetPublishStatus>(),
            };

            return statusDetails;
        }
    }
}
