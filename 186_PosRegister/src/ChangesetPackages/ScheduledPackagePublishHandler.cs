/*
 * Runs the end-of-day publish or validation of scheduled changeset packages for the register.
 * Execute wraps ExecuteCore so that any exception is logged and not thrown to the caller.
 * ExecuteCore reads the business date and the settings-validation context from the client
 * interface and copies the context's group and id lists into ScheduledPackagePublisherArgs. It
 * then hands those args, the data set and every injected dependency to a new
 * ScheduledPackagePublisher and runs it. The two flags given at construction pass straight through
 * to that publisher.
 */
using Syrator.FeatureFlags.Abstractions;
using ChangesetService.Contracts.ChangesetPackage;
using Microsoft.Extensions.Logging;
using Pos.Register.Data;
using Pos.Register.Service;
using Pos.Windows;
using System;

namespace Pos.Register.ChangesetPackages
{
    public class ScheduledPackagePublishHandler
    {
        private readonly IClientInterface _clientInterface;
        private readonly IChangesetPackageFactory _changesetPackageFactory;
        private readonly IChangesetPackageHandlerAPI _changesetPackageHandlerApi;
        private readonly IChangesetPublishRestartRegisterService _changesetPublishRestartRegisterService;
        private readonly IEndOfDayPrerequisitesMonitor _eodPrerequisitesMonitor;
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly IJournalRepository _journalRepository;
        private readonly ILocationSettingsService _locationSettingsService;

        private readonly ILogger<ScheduledPackagePublishHandler> _logger;
        private readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Passed unchanged to each ScheduledPackagePublisher this class creates; this class itself
        /// does not branch on it.
        /// </summary>
        private readonly bool _isScheduled;
        private readonly bool _isValidation; // publishing vs validation

        public ScheduledPackagePublishHandler(IClientInterface clientInterface,
                                               IChangesetPackageFactory changesetPackageFactory,
                                               IChangesetPackageHandlerAPI changesetPackageHandlerApi,
                                               IChangesetPublishRestartRegisterService changesetPublishRestartRegisterService,
                                               IEndOfDayPrerequisitesMonitor eodPrerequisitesMonitor,
                                               IFeatureFlagValueService featureFlagValueService,
                                               IJournalRepository journalRepository,
                                               ILocationSettingsService locationSettingsService,
                                               ILoggerFactory loggerFactory,
                                               bool isScheduled,
                                               bool isValidation)
        {
            _clientInterface = clientInterface;
            _changesetPackageFactory = changesetPackageFactory;
            _changesetPackageHandlerApi = changesetPackageHandlerApi;
            _changesetPublishRestartRegisterService = changesetPublishRestartRegisterService;
            _eodPrerequisitesMonitor = eodPrerequisitesMonitor;
            _featureFlagValueService = featureFlagValueService;
            _journalRepository = journalRepository;
            _locationSettingsService = locationSettingsService;

            // Only the logger factory is null-checked, because it is used at once to build this
            // class's logger and later a logger for each publisher.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ScheduledPackagePublishHandler>();

            _isScheduled = isScheduled;
            _isValidation = isValidation;
        }

        public void Execute()
        {
            try
            {
                ExecuteCore();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so nothing leaves Execute and the caller
                // cannot tell from it that publishing failed.
                string message = $"Error publishing scheduled changeset packages during EoD. {ex.Message}";
                _logger.LogError(ex, message);
            }
        }

        /// <summary>
        /// Also public, so it can be called directly, and then exceptions are not caught.
        /// </summary>
        public void ExecuteCore()
        {
            DateTime businessDate = _clientInterface.GetDataSet().BusinessDate;

            var context = _clientInterface.GetValidateNodeSettingsContext();
            // Without a context there are no group or id lists to publish for, so it logs, returns
            // and creates no publisher.
            if(context == null)
            {
                string message = $"Error publishing scheduled packages. Cannot get context for Settings validation.";
                _logger.LogError(message);
                return;
            }

            var args = new ScheduledPackagePublisherArgs()
            {
                BusinessDate = businessDate,
                GroupId = context.GroupId,
                ImageIds = context.ImageIds,
                LocationIds = context.LocationIds,
                SoundIds = context.SoundIds,
                WebContentIds = context.WebContentIds
            };

            // GetDataSet is called again here instead of reusing the earlier result, and each run
            // builds a new publisher and logger.
            var publisher = new ScheduledPackagePublisher(args, _clientInterface.GetDataSet(), _changesetPackageFactory, 
                                                          _changesetPackageHandlerApi, _changesetPublishRestartRegisterService, 
                                                          _eodPrerequisitesMonitor, _featureFlagValueService, _journalRepository, 
                                                          _locationSettingsService, _loggerFactory.CreateLogger<ScheduledPackagePublisher>(), 
                                                          _isScheduled, _isValidation);
            publisher.Execute();
        }
    }
}
