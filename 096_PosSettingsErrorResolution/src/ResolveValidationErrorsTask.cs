/*
 * Tries to repair node settings so a given set of validation messages no longer reports errors. A
 * message examiner first turns the messages into resolutions; if it cannot, the message it failed
 * on is reported and nothing changes. Each resolution's attempts are then tried in order. An
 * attempt that needs no revalidation is accepted at once; otherwise the settings are revalidated
 * and the attempt is kept only if its errors are gone, and reverted if not. When every attempt of
 * a resolution fails, all earlier accepted attempts are reverted newest first, and that
 * resolution's message becomes the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrator.Collections.Generic;
using Syrator.FeatureFlags.Abstractions;

using Pos.Settings.ErrorResolution.Resolutions;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Messages;
using Pos.Utilities;

namespace Pos.Settings.ErrorResolution
{
    /// <summary>
    /// Task for modifying NodeSettings values to attempt to resolve
    /// missing or invalid values reported by validation errors.
    /// </summary>
    public class ResolveValidationErrorsTask
    {
        private readonly MessageExaminer _examiner;
        /// <summary>
        /// This is set either by a failed examination or by a resolution whose attempts all fail,
        /// and stays null when Execute succeeds.
        /// </summary>
        private ValidationMessage _failedValidationMessage;
        private List<Resolution> _resolutions;
        /// <summary>
        /// Union of SourceIds across all resolutions, built once after examination; IsResolved uses
        /// it to tolerate remaining errors that another resolution handles.
        /// </summary>
        private HashSet<string> _resolutionSourceIdLookup;

        private readonly List<ValidationMessage> _validationMessages;
        private readonly ValidateNodeSettingsTask _validationTask;

        /// <summary>
        /// The validation message corresponding to the error that this class
        /// was unable to correct, if any.
        /// </summary>
        public ValidationMessage FailedValidationMessage
        {
            get { return _failedValidationMessage; }
        }

        public ResolveValidationErrorsTask(IEnumerable<ValidationMessage> validationMessages,
                                           NodeSettings nodeSettings,
                                           INodeSettingsValidatorFactory validatorFactory,
                                           IFeatureFlagServiceFactory featureFlagServiceFactory = null,
                                           Guid? groupId = null)
        {
            Guard.ArgumentNotNull(nodeSettings, "nodeSettings");
            Guard.ArgumentNotNull(validationMessages, "validationMessages");

            // The messages are copied, so the count compared in IsResolved is the length of this
            // snapshot.
            _validationMessages = new List<ValidationMessage>(validationMessages);
            _examiner = new MessageExaminer(_validationMessages, nodeSettings);
            _validationTask = new ValidateNodeSettingsTask(nodeSettings, validatorFactory, featureFlagServiceFactory, groupId);
        }

        private bool ExamineMessages()
        {
            if (_examiner.Execute())
            {
                _resolutions = _examiner.Resolutions;
                _resolutionSourceIdLookup = CollectionHelper.ToHashSet(_resolutions.SelectMany(i => i.SourceIds));
                return true;
            }

            _failedValidationMessage = _examiner.FailedMessage;
            return false;
        }

        /// <summary>
        /// Attempt to resolve missing or invalid values reported by validation errors.
        /// </summary>
        /// <returns>True if all errors have been resolved; false otherwise.</returns>
        public bool Execute()
        {
            // Examination must run first because ProcessResolutions and IsResolved rely on the
            // resolutions and the lookup it fills.
            if (!ExamineMessages())
            { return false; }

            if (!ProcessResolutions())
            { return false; }

            return true;
        }

        private bool IsResolved(HashSet<string> sourceIds)
        {
            // Revalidates all settings with the current attempt's actions already applied.
            _validationTask.Execute();

            if (_validationTask.ErrorCount == 0)
            { return true; }

            // No improvement means rejection. If revalidation reports at least as many errors as
            // the original message list had, counting every severity, the check fails; with 3
            // original messages, 3 new errors give false.
            if (_validationTask.ErrorCount >= _validationMessages.Count)
            { return false; }

            // A remaining error fails the check if it belongs to this resolution's own sources or
            // to a source no resolution covers; an error on a source covered by another resolution
            // is left for that resolution.
            foreach (var message in _validationTask.ValidationMessages.Where(i => i.Severity == ValidationMessageSeverity.Error))
            {
                var sourceId = _examiner.GetSourceId(message);

                if (sourceIds.Contains(sourceId))
                { return false; }

                if (!_resolutionSourceIdLookup.Contains(sourceId))
                { return false; }
            }

            return true;
        }

        private bool ProcessResolutions()
        {
            // Accepted attempts across all resolutions, in acceptance order, kept so a later
            // failure can undo everything.
            var completedAttempts = new List<ResolutionAttempt>();

            foreach (var resolution in _resolutions)
            {
                var attempts = resolution.Attempts;

                var i = 0;
                var resolutionAttemptSuccessful = false;
                // The loop stops at the first accepted attempt, and i only advances after a
                // rejected attempt has been reverted.
                while (!resolutionAttemptSuccessful && i < attempts.Count)
                {
                    var attempt = resolution.Attempts[i];

                    attempt.ExecuteActions();

                    if (!attempt.RequiresRevalidation)
                    {
                        resolutionAttemptSuccessful = true;
                        completedAttempts.Add(attempt);
                    }
                    else if (IsResolved(resolution.SourceIds))
                    {
                        resolutionAttemptSuccessful = true;
                        completedAttempts.Add(attempt);
                    }
                    else
                    {
                        attempt.RevertActions();
                        i++;
                    }
                }

                if (!resolutionAttemptSuccessful)
                {
                    _failedValidationMessage = resolution.ValidationMessage;

                    // Accepted attempts are undone newest first so the settings return to their
                    // state before Execute; the failed resolution's own attempts were already
                    // reverted in the loop.
                    foreach (var attempt in completedAttempts.AsEnumerable().Reverse())
                    {
                        attempt.RevertActions();
                    }
                    return false;
                }
            }

            return true;
        }
    }
}
