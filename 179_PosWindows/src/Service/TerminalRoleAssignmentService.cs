/*
 * Decides which sync services this terminal runs and moves it between the backup primary and
 * secondary roles, based on endpoint details it receives. UpdateServerEndpoint is the entry point
 * and does nothing on the master. Otherwise it promotes the terminal whose id matches the
 * endpoint, or demotes a self-sufficient register whose id does not. It then adjusts the initial
 * connection retry and saves a new server endpoint when the address changed. The details last
 * passed to promotion or demotion are kept and later compared with the current terminal id.
 */
using System;
using Syrator.Foundation.Clients;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Net;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Windows.Interfaces;
using Pos.InStoreClientService.Data;
using Pos.Windows.Models;

namespace Pos.Windows.Service
{
   public class TerminalRoleAssignmentService : ITerminalRoleAssignmentService
   {
      private readonly IPosWindowsClient _client;
      private readonly IFeatureFlagValueService _featureFlagValueService;
      private readonly IInStoreTopologyService _inStoreTopologyService;
      private readonly IClientSettingsService _clientSettingsService;
      private readonly ILogger<TerminalRoleAssignmentService> _logger;

      private BackupEndpointDetails _backupEndpointDetails;

      public event EventHandler<EventArgs> ServerEndpointChanged;

      public TerminalRoleAssignmentService(IPosWindowsClient client,
         IFeatureFlagValueService featureFlagValueService,
         IInStoreTopologyService inStoreTopologyService,
         IClientSettingsService clientSettingsService,
         ILogger<TerminalRoleAssignmentService> logger)
      {
         _client = client;
         _featureFlagValueService = featureFlagValueService;
         _inStoreTopologyService = inStoreTopologyService;
         _clientSettingsService = clientSettingsService;
         _logger = logger;
      }

      public bool ShouldRunRemoteDataSyncService()
      {
         // Needs both the EnableBackupPrimary flag and master status.
         return _featureFlagValueService.GetValue("Register.EnableBackupPrimary") && _client.IsMaster;
      }

      public bool ShouldRunSustainedDataInstoreSynchronizationService()
      {
         // With the flag on, or when the client is already backup primary, it runs only on the
         // terminal named in the last stored endpoint details; otherwise it runs only on the
         // master.
         return _featureFlagValueService.GetValue("Register.EnableBackupPrimary") || _client.IsBackupPrimary
            ? _backupEndpointDetails?.TerminalId == _client.ClientInterface.CurrentTerminalId
            : _client.IsMaster;
      }

      public bool PromoteToBackupPrimary(BackupEndpointDetails backupEndpointDetails)
      {
         // Stored before the role change so ShouldRunSustainedDataInstoreSynchronizationService
         // compares against the new backup terminal.
         _backupEndpointDetails = backupEndpointDetails;
         lock (_client.ConnectionLock)
         {
            _client.PromoteToBackupPrimary();
         }

         // Sets self-sufficiency in both topology and client settings only if it is not set
         // already; demotion clears only the topology flag.
         if (!_inStoreTopologyService.IsSelfSufficient())
         {
            _inStoreTopologyService.UpdateIsSelfSufficient(true);
            _clientSettingsService.UpdateIsSelfSufficient(true);
         }

         return true;
      }

      public bool DemoteToSecondary(BackupEndpointDetails backupEndpointDetails)
      {
         _backupEndpointDetails = backupEndpointDetails;
         lock (_client.ConnectionLock)
         {
            _client.DemoteToSecondary();
         }

         if (_inStoreTopologyService.IsSelfSufficient())
         {
            _inStoreTopologyService.UpdateIsSelfSufficient(false);
         }

         return true;
      }

      public void UpdateServerEndpoint(BackupEndpointDetails endpointDetails)
      {
         // The master ignores endpoint updates, keeping its own role and endpoint.
         if (_client.IsMaster)
         {
            return;
         }

         // Only the IP part of the given address is kept; the port is always the fixed 10051.
         NetworkHelper.ParseAddress(endpointDetails.IpAddress, out var ipAddress, out _);
         var serverPort = 10051;
         var newServerEndpoint = NetworkHelper.MakeAddressString(ipAddress, serverPort);

         // At most one of promotion or demotion happens. A terminal with a different id that is
         // not a self-sufficient register keeps its role but still gets the retry and endpoint
         // updates below.
         if (_client.ClientInterface.CurrentTerminalId == endpointDetails.TerminalId)
         {
            _logger.LogInformation("Promoting terminal to Backup Primary");
            PromoteToBackupPrimary(endpointDetails);
         }
         else if (_client.TerminalType == TerminalType.Register &&
                  _inStoreTopologyService != null &&
                  _inStoreTopologyService.IsSelfSufficient() &&
                  _client.ClientInterface.CurrentTerminalId != endpointDetails.TerminalId)
         {
            _logger.LogInformation("Demoting terminal to Secondary");
            DemoteToSecondary(endpointDetails);
         }

         UpdateInitialPrimaryConnectionRetry(endpointDetails);

         // Settings are saved and ServerEndpointChanged raised only when the formatted address
         // differs from the stored one, which includes the case where no endpoint is stored.
         if (_client.Settings.Connection.ServerEndPoint?.Address != newServerEndpoint)
         {
            _logger.LogInformation("Server Endpoint changed. New Server Endpoint is " + newServerEndpoint +
                                   $" (TerminalID:{endpointDetails.TerminalId}, MachineId: {endpointDetails.MachineId})");
            _client.Settings.SetEndpoint(EndpointType.ServerEndPoint, ipAddress, serverPort);
            _client.Settings.Save();
            ServerEndpointChanged?.Invoke(this, EventArgs.Empty);
         }
      }

      private void UpdateInitialPrimaryConnectionRetry(BackupEndpointDetails endpointDetails)
      {
         // Terminal id 0 selects a retry value of 12, and any other id selects 0; settings are
         // saved only when the value changes.
         var initialPrimaryConnectionRetry = endpointDetails.TerminalId == 0 ? 12 : 0;

         if (_client.Settings.Connection.InitialPrimaryConnectionRetry != initialPrimaryConnectionRetry)
         {
            _client.Settings.SetInitialPrimaryConnectionRetry(initialPrimaryConnectionRetry);
            _client.Settings.Save();
         }
      }
   }
}
