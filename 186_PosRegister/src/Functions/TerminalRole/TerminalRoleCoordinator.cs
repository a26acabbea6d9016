using System;
using System.Linq;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.InStoreClientService.Message;
using Pos.InStoreTopology;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.DegradedStandalone;
using Pos.Windows.Service;
using Terminal = Pos.Clients.Terminal;
using IInStoreTopologyService = Pos.Windows.Interfaces.IInStoreTopologyService;

namespace Pos.Register.Functions.TerminalRole
{
    public class TerminalRoleCoordinator : ITerminalRoleCoordinator
    {
        private readonly IFeatureFlagValueService            _featureFlagValueService;
        private readonly IInStoreTopologyService             _inStoreTopologyService;
        private readonly ISessionManager                     _sessionManager;
        private readonly IPosWindowsClient                   _client;
        private readonly ILogger<TerminalRoleCoordinator>    _logger;

        // Indicates if the Backup Primary is enabled or not
        private bool _isBackupPrimaryEnabled;

        /// <summary>
        /// Gets the location settings
        /// </summary>
        private ILocationSettings _locationSettings
        {
            get
            {
                return _client.ClientInterface.Settings;
            }
        }

        /// <summary>
        /// Gets the state
        /// </summary>
        private IState _state
        {
            get
            {
                return _client.ClientInterface.State;
            }
        }

        /// <summary>
        /// Constructor for a terminal role coordinator
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <param name="featureFlagValueService">Feature flag Service.</param>
        /// <param name="topologyService">Topology service.</param>
        /// <param name="sessionManager">Commands to manage topology.</param>
        /// <param name="posWindowsClient">Client object.</param>
        public TerminalRoleCoordinator(ILogger<TerminalRoleCoordinator> logger, IFeatureFlagValueService featureFlagValueService, IInStoreTopologyService topologyService,
            ISessionManager sessionManager, IPosWindowsClient posWindowsClient)
        {
            _client = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));
            _featureFlagValueService = featureFlagValueService ?? throw new ArgumentNullException(nameof(featureFlagValueService));
            _inStoreTopologyService = topologyService ?? throw new ArgumentNullException(nameof(topologyService));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Only the main till handles the flag change, and only when the flag service raises
            // update events, so announcing the endpoint falls to one till.
            if (_client.IsMaster)
            {
                // Register the ReportServerEndpointChangeWhenFeatureFlagChanged method on FeatureFlags updated event
                // in order to report the server endpoint change when the feature flag is turned on during runtime
                var featureFlagsService = _featureFlagValueService as InStoreFeatureFlagsService;
                if (featureFlagsService != null)
                {
                    featureFlagsService.FeatureFlagsUpdated += ReportServerEndpointChangeWhenFeatureFlagChanged;
                }
            }
        }

        /// <summary>
        /// Checks that the Terminal is eligible to become Backup Primary
        /// </summary>
        /// <param name="terminal">Terminal to be checked</param>
        /// <returns>True if terminal is not null, not deleted, is register and not excluded from topology</returns>
        internal bool CanTerminalBecomeBackupPrimary(Terminal terminal)
        {
            // A terminal is eligible only when it exists, is not deleted, is a register and is not
            // excluded from the topology.
            if (terminal == null || terminal.IsDeleted || !(terminal is RegisterTerminal registerTerminal) || registerTerminal.ExcludeFromTopology)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the information of the Backup Primary from the Topology Table.
        /// This method assumes that <c>BackupPrimaryTerminalNumber</c> is not configured,
        /// so it tries to find the Backup Primary based on the following rules:
        /// - Retrieve the contents of the Topology Table
        /// - Exclude the Terminal from Topology Table that is currently the Primary Server and all Terminal that has not connected yet
        /// - Filter other Terminals by excluding the ones that are not in Client Settings (Location Settings)
        /// - Exclude Terminal that are deleted from Client Settings and Terminals that are excluded
        /// from topology. If the Client Settings contains at least one terminal, the first one is
        /// chosen as the the Backup Primary.
        /// - The chosen Backup Primary Settings Terminal Number position is saved in Client Settings.
        /// - The Terminal is then retrieved from topology and returned.
        /// If there is no Terminal on Topology that matches the one from Client Settings, it will return null
        /// </summary>
        /// <param name="registerClientSettings">Register Client Settings</param>
        /// <returns>Terminal information or null</returns>
        internal Pos.InStoreTopology.Terminal EstablishBackupPrimaryTerminalNumberBasedOnTopologyTable(RegisterClientSettings registerClientSettings)
        {
            // This till and any terminal that has never connected are removed first, so only tills
            // known to have reached this server can be picked.
            var topologyTerminals = _inStoreTopologyService.CurrentInStoreTopology.GetTerminals()
                                                           .Where(x => x.Id != _client.ClientInterface.CurrentTerminalId)
                                                           .Where(x => x.HasConnected);

            if (!topologyTerminals.Any())
            {
                return null;
            }

            var settingsTerminals = new System.Collections.Generic.List<Terminal>();
            foreach (var item in topologyTerminals)
            {
                // Topology entries with no matching terminal in the location settings are dropped,
                // because eligibility is judged from the settings data.
                var terminal = _locationSettings.Terminals.GetById(item.Id);

                if (terminal != null)
                {
                    settingsTerminals.Add(terminal);
                }
            }

            if (!settingsTerminals.Any())
            {
                return null;
            }

            // Candidates are tried by ascending terminal number, so the choice is the same every
            // time; for example with registers 4, 2 and 7 eligible, 2 is chosen.
            foreach (var candidate in settingsTerminals.OrderBy(x => x.Number))
            {
                if (CanTerminalBecomeBackupPrimary(candidate))
                {
                    var topologyTerminal = topologyTerminals.FirstOrDefault(x => x.Id == candidate.Id);

                    _logger.LogInformation("BackupPrimaryTerminalNumber not set, using the next eligible Terminal from Topology Table as the Backup Primary, "
                                         + $"[Id:{topologyTerminal.Id}, Number:{candidate.Number}, IpAddress:{topologyTerminal.Name}, Machine:{topologyTerminal.MachineId}]");

                    // The chosen number is saved so that later lookups take the configured-number
                    // path and skip this search.
                    registerClientSettings.BackupPrimaryTerminalNumber = candidate.Number;
                    registerClientSettings.Save();

                    return topologyTerminal;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public BackupEndpointDetails GetBackupPrimaryDetails(BeginSessionRequest request)
        {
            // Backup details are given out only by the main till; every other till returns null.
            if (!_client.IsMaster)
            {
                return null;
            }

            if (_featureFlagValueService.GetValue("Register.EnableBackupPrimary"))
            {
                var backupTerminalNumber = GetOrSetBackupPrimaryTerminalNumber(request);
                // Zero means no backup could be chosen or this till is the saved backup, so no
                // details are sent.
                if (backupTerminalNumber == 0)
                {
                    return null;
                }

                var backupTerminal = _locationSettings.Terminals.GetByNumber(backupTerminalNumber);
                // A saved backup number can go stale when the terminal is deleted or excluded
                // later, so eligibility is checked again on every request.
                if (!CanTerminalBecomeBackupPrimary(backupTerminal))
                {
                    return null;
                }

                BackupEndpointDetails backupTerminalDetails = null;
                // A live session is checked first because it holds the address the backup is using
                // now; the topology table is the fallback for a backup with no current session.
                Session session = _sessionManager.GetSessionsForLocation(request.LocationId)
                                                 .FirstOrDefault(x => x.TerminalId == backupTerminal.Id);

                if (session != null)
                {
                    backupTerminalDetails = new BackupEndpointDetails()
                    {
                        IpAddress = session.Name,
                        MachineId = session.MachineId,
                        TerminalId = session.TerminalId
                    };
                }
                else
                {
                    var terminal = _inStoreTopologyService.CurrentInStoreTopology.GetTerminals().FirstOrDefault(x => x.Id == backupTerminal.Id);

                    if (terminal != null)
                    {
                        backupTerminalDetails = new BackupEndpointDetails()
                        {
                            IpAddress = terminal.Name,
                            MachineId = terminal.MachineId,
                            TerminalId = terminal.Id
                        };
                    }
                }

                if (backupTerminalDetails != null)
                {
                    var evt = new ChangeServerEndpointEvent(backupTerminalDetails.IpAddress, backupTerminalDetails.MachineId, backupTerminalDetails.TerminalId);
                    // The endpoint change is reported only when the connecting till is itself the
                    // backup; other tills just get the details back in the reply.
                    if (backupTerminalDetails.TerminalId == request.TerminalId)
                    {
                        _state.ReportEvent(evt, status: JournalEntryStatus.Sent);
                    }

                    _logger.LogInformation($"Sending backup Primary details [TerminalId:{evt.TerminalId}" +
                                                                    $", MachineId:{evt.MachineId}" +
                                                                    $", IPAddress:{evt.IpAddress}]");
                }

                return backupTerminalDetails;
            }
            else
            {
                // With the feature off, connecting tills are pointed at this till's own configured
                // address, with terminal id zero and an empty machine id meaning no separate
                // backup.
                return new BackupEndpointDetails()
                {
                    IpAddress = _client.Settings.Connection.EndPoint.Address,
                    TerminalId = 0,
                    MachineId = string.Empty
                };
            }
        }

        /// <summary>
        /// Gets the Backup Primary information from Topology Table
        ///
        /// Checks in the Client Settings if the Backup Primary has a valid value
        /// if so, it tries to retrieve it from the Topology Table
        /// otherwise it tries to find a Backup Primary from the topology table
        /// </summary>
        /// <returns>Terminal info or null</returns>
        internal Pos.InStoreTopology.Terminal GetBackupPrimaryDetailsFromTopologyTable()
        {
            // Only register client settings hold a backup number, so any other kind of settings
            // yields no backup.
            if (!(_client.Settings is RegisterClientSettings registerClientSettings))
            {
                return null;
            }

            // A saved number above zero is used as it stands; if that terminal is no longer
            // eligible, null is returned and no other terminal is searched for.
            if (registerClientSettings.BackupPrimaryTerminalNumber > 0)
            {
                var backupTerminalSettings = _locationSettings.Terminals.GetByNumber(registerClientSettings.BackupPrimaryTerminalNumber);
                if (!CanTerminalBecomeBackupPrimary(backupTerminalSettings))
                {
                    return null;
                }

                // Null is returned when the backup is in the settings but not yet in the topology
                // table, and only a found terminal is logged.
                var backupTerminal = _inStoreTopologyService.CurrentInStoreTopology.GetTerminals().FirstOrDefault(x => x.Id == backupTerminalSettings.Id);
                if (backupTerminal != null)
                {
                    _logger.LogInformation("Backup Primary details found in Topology Table, "
                                         + $"[Id:{backupTerminal.Id}, Number:{backupTerminalSettings.Number}, IpAddress:{backupTerminal.Name}, Machine:{backupTerminal.MachineId}]");
                }

                return backupTerminal;
            }

            return EstablishBackupPrimaryTerminalNumberBasedOnTopologyTable(registerClientSettings);
        }

        /// <summary>
        /// Get or Set Backup Primary Terminal Number
        /// </summary>
        /// <param name="request">Being session request</param>
        /// <returns>Backup Primary Terminal Number</returns>
        internal short GetOrSetBackupPrimaryTerminalNumber(BeginSessionRequest request)
        {
            // Only register client settings hold a backup number, so zero is returned for any
            // other kind.
            if (!(_client.Settings is RegisterClientSettings registerClientSettings))
            {
                return (short)0;
            }

            // When the saved backup number is this till's own number, no backup is offered,
            // because the main till cannot act as its own backup.
            if (registerClientSettings.BackupPrimaryTerminalNumber == _client.TerminalNumber)
            {
                return (short)0;
            }

            // Zero means no backup has been chosen yet, so the first eligible register that opens
            // a session is saved and kept as the backup from then on.
            if (registerClientSettings.BackupPrimaryTerminalNumber == 0)
            {
                // Only registers other than this till can be chosen; any other kind of terminal,
                // or a request carrying this till's own number, leaves the setting at zero.
                if (request.TerminalType != TerminalType.Register ||
                    request.TerminalNumber == registerClientSettings.TerminalNumber)
                {
                    return (short)0;
                }

                var backupTerminal = _locationSettings.Terminals.GetByNumber(request.TerminalNumber);
                if (!CanTerminalBecomeBackupPrimary(backupTerminal))
                {
                    return (short)0;
                }

                _logger.LogInformation("BackupPrimaryTerminalNumber is not configured. Use the first connected Register" +
                                       $", [TerminalNumber:{request.TerminalNumber}], TerminalId: {request.TerminalId}");

                // The choice is saved right away so that later sessions and restarts reuse the
                // same backup instead of choosing again.
                registerClientSettings.BackupPrimaryTerminalNumber = request.TerminalNumber;
                registerClientSettings.Save();
            }

            return registerClientSettings.BackupPrimaryTerminalNumber;
        }

        /// <summary>
        /// Report ServerEndpoint Change when the Feature Flag for Backup Primary changes.
        /// </summary>
        /// <param name="sender">The Object that raised the event</param>
        /// <param name="e">The eventArgs that was raised</param>
        internal void ReportServerEndpointChangeWhenFeatureFlagChanged(object sender, EventArgs e)
        {
            var isEnable = _featureFlagValueService.GetValue("Register.EnableBackupPrimary");

            // The cached flag starts as false, so the first update seen with the backup flag on
            // counts as a change and reports an endpoint, while updates that leave the flag
            // unchanged report nothing.
            if (isEnable != _isBackupPrimaryEnabled)
            {
                if (!isEnable)
                {
                    _logger.LogInformation("EnableBackupPrimary Feature Flag turned OFF. Updating ServerEndpoint details");
                    // With the feature off, tills are pointed back at this till's own address,
                    // with an empty machine id and terminal id zero.
                    var evt = new ChangeServerEndpointEvent(_client.Settings.Connection.EndPoint.Address, string.Empty, 0);
                    _state.ReportEvent(evt, status: JournalEntryStatus.Sent);
                }
                else
                {
                    // With the feature on, the backup comes from the saved number or, when none is
                    // saved, from a search of the topology table, which also saves what it finds.
                    var backupPrimary = GetBackupPrimaryDetailsFromTopologyTable();
                    if (backupPrimary != null)
                    {
                        _logger.LogInformation("EnableBackupPrimary Feature Flag turned ON. Updating ServerEndpoint details");
                        var evt = new ChangeServerEndpointEvent(backupPrimary.Name, backupPrimary.MachineId, backupPrimary.Id);
                        _state.ReportEvent(evt, status: JournalEntryStatus.Sent);
                    }
                    else
                    {
                        _logger.LogInformation("EnableBackupPrimary Feature Flag turned ON but Backup Primary details not found");
                    }
                }

                // This is stored only after the event has been handled, so a flag turned on with
                // no backup found still counts as handled and is not retried on the next update
                // unless the flag flips again.
                _isBackupPrimaryEnabled = isEnable;
            }
        }
    }
}
