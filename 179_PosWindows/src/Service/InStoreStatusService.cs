/*
 * Turns terminal status events into the connection and synchronization text shown for the
 * terminal. Each change from the terminal status service is first forced to Syncing while
 * unprocessed events are flagged, and is dropped if it equals the last accepted status. Otherwise
 * the connection text and synchronization state are recomputed and this service's own
 * TerminalStatusChanged is raised. A synchronization task failure with reason EventUnprocessed
 * sets the flag and raises the event directly. A matching restore only clears the flag, so the
 * real status shows with the next incoming change that differs from the stored one.
 */
using System;
using System.Text;
using Pos.Clients;
using Pos.Windows.Connectivity;
using Pos.Windows.EventArguments;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
   public class InStoreStatusService : IInStoreStatusService
   {
      private readonly IPosWindowsClient _client;
      private readonly IConnectionManager _connectionManager;
      private ClientStatus _currentClientStatus;
      private string _currentConnectionStatus;
      private SynchronizationStatus _currentSynchronizationStatus;
      /// <summary>
      /// Set by an EventUnprocessed task failure; while it is true, every incoming status is
      /// treated as Syncing.
      /// </summary>
      private bool _hasUnprocessedEvents;
      private bool _isDisposed;

      private ITerminalStatusService _terminalStatusService;

      /// <summary>
      /// Name of the last accepted client status, such as "Connected".
      /// </summary>
      public string CondensedTerminalStatusText => Enum.GetName(typeof(ClientStatus), _currentClientStatus);

      public string ConnectionStatusText => _currentConnectionStatus;

      public bool IsClientStatusConnected => _currentClientStatus == ClientStatus.Connected;

      public string SynchronizationStatusText => Enum.GetName(typeof(SynchronizationStatus), _currentSynchronizationStatus);

      public string TerminalStatusText
      {
         get
         {
            var statusText = new StringBuilder();
            // In these two states the synchronization name is appended, for example
            // "Connected-Unsynchronized"; otherwise only the connection text is shown, or empty
            // text when it is null.
            if (_currentSynchronizationStatus == SynchronizationStatus.SynchronizationFailure
            || _currentSynchronizationStatus == SynchronizationStatus.Unsynchronized)
            {
               statusText.Append(ConnectionStatusText + "-" + SynchronizationStatusText);
            }
            else
            {
               statusText.Append(ConnectionStatusText ?? "");
            }

            return statusText.ToString();
         }
      }

      public event EventHandler TerminalStatusChanged;

      public InStoreStatusService(
         ITerminalStatusService terminalStatusService,
         IConnectionManager connectionManager,
         IPosWindowsClient client)
      {
         _client = client;
         _terminalStatusService = terminalStatusService;
         _connectionManager = connectionManager;

         // Connection text starts as the name of ClientStatus.None until the first status event is
         // accepted.
         _currentConnectionStatus = Enum.GetName(typeof(ClientStatus), ClientStatus.None);

         _terminalStatusService.TerminalStatusChanged += TerminalStatusService_OnStatusChanged;
      }

      protected virtual void Dispose(bool disposing)
      {
         // The field is nulled, so unsubscribing happens once; there is no unmanaged cleanup.
         if (disposing && _terminalStatusService != null)
         {
            _terminalStatusService.TerminalStatusChanged -= TerminalStatusService_OnStatusChanged;
            _terminalStatusService = null;
         }
      }

      public void Dispose()
      {
         if (_isDisposed)
         {
            return;
         }

         Dispose(true);
         GC.SuppressFinalize(this);

         _isDisposed = true;
      }

      private String GetConnectionStatus(IConnectionDetails connectionDetails)
      {
         // Reports Connected only when the register connection is both connected and connected to
         // the data center; any other case reads as None.
         if (connectionDetails.ConnectionMonitor.IsConnected
         && connectionDetails.ConnectionMonitor.IsConnectedToDataCenter)
            return Enum.GetName(typeof(ClientStatus), ClientStatus.Connected);
         return Enum.GetName(typeof(ClientStatus), ClientStatus.None);
      }

      public void HandleClientSynchronizationTaskFailed(string eTaskName,
         Enums.ClientSynchronizationTaskFailureReasons failureReasonValue,
         string eDetails)
      {
         if (failureReasonValue == Enums.ClientSynchronizationTaskFailureReasons.EventUnprocessed)
         {
            _hasUnprocessedEvents = true;
            // Raised without status mapping, so TerminalStatusText at once shows the current
            // connection text followed by "-SynchronizationFailure".
            _currentSynchronizationStatus = SynchronizationStatus.SynchronizationFailure;
            OnTerminalStatusChanged();
         }
      }

      public void HandleClientSynchronizationTaskRestored(string eTaskName,
         Enums.ClientSynchronizationTaskFailureReasons failureReasonValue,
         string eDetails)
      {
         if (failureReasonValue == Enums.ClientSynchronizationTaskFailureReasons.EventUnprocessed)
         {
            // No event is raised and nothing is recomputed here; the stored status stays until the
            // next incoming status.
            _hasUnprocessedEvents = false;
         }
      }

      private void OnTerminalStatusChanged()
      {
         TerminalStatusChanged?.Invoke(this, EventArgs.Empty);
      }

      private void SetConnectionStatus(ClientStatus newClientStatus)
      {
         // During Syncing or SyncError the connection text comes from the live register connection
         // instead of from the status name.
         if (newClientStatus == ClientStatus.Syncing || newClientStatus == ClientStatus.SyncError)
         {
            IConnectionDetails connectionDetails = _connectionManager.GetConnection(ConnectionPreference.RegisterConnection);
            _currentConnectionStatus = GetConnectionStatus(connectionDetails);
         }
         else
         {
            _currentConnectionStatus = Enum.GetName(typeof(ClientStatus), newClientStatus);
         }
      }

      private void SetSynchronizationStatus(ClientStatus newClientStatus)
      {
         switch (newClientStatus)
         {
            // Syncing maps to SynchronizationFailure and SyncError to Unsynchronized; both make
            // TerminalStatusText append the synchronization name.
            case ClientStatus.Syncing:
               _currentSynchronizationStatus = SynchronizationStatus.SynchronizationFailure;
               break;
            case ClientStatus.SyncError:
               _currentSynchronizationStatus = SynchronizationStatus.Unsynchronized;
               break;
            // Every other status counts as Synchronized.
            default:
               _currentSynchronizationStatus = SynchronizationStatus.Synchronized;
               break;
         }
      }

      private void TerminalStatusService_OnStatusChanged(object sender, TerminalStatusEventArgs terminalStatusEventArgs)
      {
         ClientStatus newClientStatus = terminalStatusEventArgs.NewStatus;
         // The override runs before the duplicate check, so repeated events during unprocessed
         // work collapse into a single Syncing change.
         if (_hasUnprocessedEvents)
         {
            newClientStatus = ClientStatus.Syncing;
         }

         if (newClientStatus == _currentClientStatus)
         {
            return;
         }

         // Connection text and synchronization state are set before the status is stored and
         // listeners run, so handlers read matching values.
         SetConnectionStatus(newClientStatus);
         SetSynchronizationStatus(newClientStatus);

         _currentClientStatus = newClientStatus;
         OnTerminalStatusChanged();
      }
   }
}
