/*
 * Keeps the service host's events flowing to this client when it uses a server connection, or a
 * register connection while it is the master. The constructor and each ConnectionsChanged
 * notification pick the event processor of the preferred connection. Initialize then wires
 * handlers onto that processor's event router once, and Synchronize asks the client interface to
 * process event subscriptions through the connection's error handling. In any other configuration
 * these steps report success without touching a processor.
 */
using System;
using Pos.Client;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.State.Events;
using Pos.Windows.Connectivity;
using Pos.Windows.Interfaces;
using Pos.Windows.Service;
using Pos.Windows.Tasks;

namespace Pos.Windows.Eventing
{
	public class RemoteEventSubscriptionManager : IClientSynchronizationTask, INeedInitialization, IDisposable
	{
		private IBoundEventProcessor _boundEventProcessor;
		private readonly IPosWindowsClient _client;
		private readonly IClientInterface _clientInterface;
		private readonly IConnectionManager _connectionManager;
		private readonly ConnectionPreference _connectionPreference;
		private bool _isDisposed;

		/// <summary>
		/// Runs with each connection's synchronization: the service host sends its events only to a
		/// session that has subscribed to them.
		/// </summary>
		public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

		public RemoteEventSubscriptionManager(IConnectionManager connectionManager, IClientInterface clientInterface, IPosWindowsClient client, ConnectionPreference connectionPreference)
		{
			_connectionManager = connectionManager;
			_clientInterface = clientInterface;
			_client = client;
			_connectionPreference = connectionPreference;

			_connectionManager.ConnectionsChanged += ConnectionManager_OnConnectionsChanged;

			SetRegisterEventProcessor();
		}

		/// <summary>
		/// _boundEventProcessor is assigned only when this holds, so each method checks it before
		/// reading the processor.
		/// </summary>
		private bool AreRequirementsSatisfied() =>
			_connectionPreference == ConnectionPreference.ServerConnection ||
			(_connectionPreference == ConnectionPreference.RegisterConnection && _client.IsMaster);

		private void ConnectionManager_OnConnectionsChanged(object sender, EventArgs eventArgs)
		{
			// Refreshes the processor first, so Initialize wires the router of the current
			// connection.
			SetRegisterEventProcessor();

			if (AreRequirementsSatisfied())
			{
				Initialize();
			}
		}

		private void Dispose(bool disposing)
		{
			// The finalizer passes false, so only an explicit Dispose detaches the handler.
			if (disposing && _connectionManager != null)
			{
				_connectionManager.ConnectionsChanged -= ConnectionManager_OnConnectionsChanged;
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

		public bool Initialize()
		{
			// Short-circuiting keeps an unassigned processor from being read. Every path returns
			// true, so a skipped run is not reported as an error.
			if (!AreRequirementsSatisfied() || _boundEventProcessor.EventRouter.EventsAreRegistered)
			{
				return true;
			}

			if (_boundEventProcessor.ListenToAllTopics)
			{
				EventHelper.SubscribeEvents(_boundEventProcessor.EventRouter, _boundEventProcessor.EventReceiver.Receive);

				UpgradeProgressDelegate upgradeProgressDelegate = i => UpgradeService.Instance.ProcessUpgradeProgress(i.Status, i.Version, i.FileId);

				// The upgrade delegate is both recorded in SubscribedEvents under UpgradeProgress
				// and attached to the router event.
				_boundEventProcessor.EventRouter.SubscribedEvents.Add(Pos.InStoreClientServiceProxy.Event.UpgradeProgress, upgradeProgressDelegate);
				_boundEventProcessor.EventRouter.UpgradeProgress += upgradeProgressDelegate;
			}

			// Attached whether or not all topics are listened to, so each bound processor follows
			// the server's online state.
			_boundEventProcessor.EventRouter.ServerStatusChanged += serverStatusChangedEvent => { _boundEventProcessor.UpdateServerStatus(serverStatusChangedEvent.ServerStatus.Online); };

			// Set last, so a later call on the same router skips all wiring and attaches no
			// handler twice.
			_boundEventProcessor.EventRouter.EventsAreRegistered = true;
			return true;
		}

		public bool Initialize(PosServiceClientConnection connection)
		{
			return Initialize();
		}

		private void SetRegisterEventProcessor()
		{
			if (!AreRequirementsSatisfied())
			{
				return;
			}

			_boundEventProcessor = _connectionManager.GetConnection(_connectionPreference).EventProcessor;
		}

		public SynchronizationTaskStatus Synchronize()
		{
			if (!AreRequirementsSatisfied())
			{
				return new SynchronizationTaskStatus().SetSuccessful();
			}

			var synchronizationTaskStatus = new SynchronizationTaskStatus().SetSuccessful();

			if (!_boundEventProcessor.Connection.ExecuteAndHandleConnectionErrors(() => _clientInterface.ProcessEventSubscriptions()))
			{
				// A failed subscription call fails the task and marks it not to be retried.
				synchronizationTaskStatus.DoNoRetry().SetFailure();
			}

			return synchronizationTaskStatus;
		}

		~RemoteEventSubscriptionManager()
		{
			Dispose(false);
		}
	}
}
