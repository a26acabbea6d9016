/*
 * Runs one publish or validation pass over the pending changeset packages of a business date, and
 * reports a status per package back through the handler API. Execute claims the factory's shared
 * IsProcessing flag under its Lock and always releases it. ExecuteCore fetches the packages and
 * gives each to a validator or publisher built by the factory, all sharing the same settings and a
 * growing set of processed changeset ids. It collects every outcome, errors included, then submits
 * one response and, if a publish produced an event, asks for a register restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChangesetService.Contracts.ChangesetPackage;
using Microsoft.Extensions.Logging;
using Pos.Register.Data;
using Pos.Register.Service;
using Pos.Settings.ChangesetPackages.Publish;
using Pos.Settings.ChangesetPackages.Validation;
using Pos.State;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Register.ChangesetPackages
{
    /// <summary>
    /// Publishes, or for a validation run validates, the location's pending changeset packages of the
    /// business date, in order, each one on the settings the earlier ones left (as
    /// PackageValidateRequestHandler validates a requested run), and submits each package's status to
    /// the changeset service. Each changeset a publish accepts is reported to the state, which applies
    /// it; when any was, the register is restarted to load it. One run at a time per package factory.
    /// </summary>
    public class ScheduledPackagePublisher
    {
        private readonly ScheduledPackagePublisherArgs _args;
        private readonly DataSet _dataSet;
        private readonly IChangesetPackageFactory _changesetPackageFactory;
        private readonly IChangesetPackageHandlerAPI _changesetPackageHandlerApi;
        /// <summary>
        /// Optional: the constructor doesn't check it, and the restart call is skipped when it is
        /// null.
        /// </summary>
        private readonly IChangesetPublishRestartRegisterService _restartRegisterService;
        private readonly ILocationSettingsService _locationSettingsService;
        private readonly ILogger<ScheduledPackagePublisher> _logger;
        /// <summary>
        /// Passed only to the publisher argument; validation runs ignore it.
        /// </summary>
        private readonly bool _isScheduled;
        /// <summary>
        /// Chooses between validate and publish for the request type, the per-package work, the
        /// error status and the response kind.
        /// </summary>
        private readonly bool _isValidation;

        public ScheduledPackagePublisher(ScheduledPackagePublisherArgs args, DataSet dataSet, IChangesetPackageFactory changesetPackageFactory,
            IChangesetPackageHandlerAPI changesetPackageHandlerApi, IChangesetPublishRestartRegisterService changesetPublishRestartRegisterService,
            IEndOfDayPrerequisitesMonitor eodPrerequisitesMonitor, IFeatureFlagValueService featureFlagValueService, IJournalRepository journalRepository,
            ILocationSettingsService locationSettingsService, ILogger<ScheduledPackagePublisher> logger, bool isScheduled, bool isValidation)
        {
            _args = args ?? throw new ArgumentNullException(nameof(args));
            _dataSet = dataSet ?? throw new ArgumentNullException(nameof(dataSet));
            _changesetPackageFactory = changesetPackageFactory ?? throw new ArgumentNullException(nameof(changesetPackageFactory));
            _changesetPackageHandlerApi = changesetPackageHandlerApi ?? throw new ArgumentNullException(nameof(changesetPackageHandlerApi));
            _restartRegisterService = changesetPublishRestartRegisterService;
            _locationSettingsService = locationSettingsService ?? throw new ArgumentNullException(nameof(locationSettingsService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _isScheduled = isScheduled;
            _isValidation = isValidation;
        }

        public void Execute()
        {
            // Only the check and set of IsProcessing are locked, so a second caller returns at
            // once with a warning instead of waiting for the run.
            lock (_changesetPackageFactory.Lock)
            {
                if (_changesetPackageFactory.IsProcessing)
                {
                    _logger.LogWarning("Changeset packages are being processed already.");
                    return;
                }

                _changesetPackageFactory.IsProcessing = true;
            }

            try
            {
                ExecuteCore();
            }
            finally
            {
                // The flag is reset in finally so that a run which throws doesn't block every
                // later run.
                lock (_changesetPackageFactory.Lock)
                {
                    _changesetPackageFactory.IsProcessing = false;
                }
            }
        }

        private void ExecuteCore()
        {
            // One correlation id per run ties the package fetch to the response submitted at the
            // end.
            var context = new CommonContext
            {
                ContextGroupId = _args.GroupId,
                ContextLocationId = _args.LocationId,
                ContextPackageSearchLimitedToDate = _args.BusinessDate,
                CorrelationId = Guid.NewGuid().ToString(),
                Operation = _isValidation ? RequestTypes.Validate : RequestTypes.Publish,
                Timestamp = DateTime.UtcNow
            };
            var packages = _changesetPackageHandlerApi.GetPendingPublishPackages(_args.BusinessDate, context).ToList();
            // With no packages, nothing is submitted and no restart happens.
            if (packages.Count == 0)
            {
                _logger.LogInformation("No pending changeset packages for {BusinessDate:d}.", _args.BusinessDate);
                return;
            }

            // Keyed by package id, so a second package with the same id would replace the first
            // one's status.
            var status = new Dictionary<Guid, PackageStatusDetails>();
            // Loaded once, so the same settings object goes to every validator or publisher of
            // this run.
            var settings = _locationSettingsService.LoadWithChanges();
            // Grows after each package that finishes without throwing. If package A with changeset
            // keys 1 and 2 succeeds, B sees {1, 2}; if A throws, B sees an empty set.
            var processedChangesetIds = new HashSet<int>();
            var published = false;
            foreach (var package in packages)
            {
                try
                {
                    if (_isValidation)
                    {
                        status[package.Id] = _changesetPackageFactory.CreateValidator(new ChangesetPackageValidatorArg
                        {
                            DataSet = _dataSet, LocationSettings = settings, GroupId = _args.GroupId, ImageIds = _args.ImageIds, LocationIds = _args.LocationIds,
                            SoundIds = _args.SoundIds, WebContentIds = _args.WebContentIds, ProcessedChangesetIds = processedChangesetIds
                        }).Validate(package);
                    }
                    else
                    {
                        var publisherArg = new ChangesetPackagePublisherArg
                        {
                            IsScheduledChangesetPackagePublish = _isScheduled, DataSet = _dataSet, LocationSettings = settings, GroupId = _args.GroupId, ImageIds = _args.ImageIds,
                            LocationIds = _args.LocationIds, SoundIds = _args.SoundIds, WebContentIds = _args.WebContentIds, PublishedChangesetIds = processedChangesetIds
                        };
                        status[package.Id] = _changesetPackageFactory.CreatePublisher(publisherArg).Publish(package);
                        // The publisher reports an accepted changeset by setting the event on the
                        // argument it was given, which is why the argument is kept in a variable.
                        if (publisherArg.ChangesetPublishedEvent != null)
                        {
                            _dataSet.ReportEvent(publisherArg.ChangesetPublishedEvent);
                            published = true;
                        }
                    }

                    // Reached only after the call returned, so a failed package's changesets are
                    // never marked as processed.
                    processedChangesetIds.UnionWith(package.Changesets.Select(i => i.Key));
                }
                catch (Exception e)
                {
                    // A failure is logged and recorded as that package's error status with the
                    // exception message, and the loop goes on with the next package.
                    _logger.LogError(e, "Changeset package {PackageId} failed.", package.Id);
                    status[package.Id] = new PackageStatusDetails(_isValidation ? PackageLocationStatus.ValidationError : PackageLocationStatus.Error) { Message = e.Message };
                }
            }

            // One response carries every package's status and is sent after the loop.
            if (_isValidation)
            {
                _changesetPackageHandlerApi.SubmitLocationValidatePackageResponse(new LocationValidatePackageResponse(context) { Status = status });
            }
            else
            {
                _changesetPackageHandlerApi.SubmitLocationPublishPackageResponse(new LocationPublishPackageResponse(context) { Status = status });
            }

            // Only the publish branch sets this, so validation runs never restart, and the restart
            // comes after the response is submitted.
            if (published)
            {
                _restartRegisterService?.InvokeRestartProcess();
            }
        }
    }
}
