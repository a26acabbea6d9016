/*
 * Wraps a POS service connection with a session handshake run each time the transport connects.
 * OnConnected calls BeginSession (through the overridable MakeRequest hook), syncs the local clock
 * to the server, may hand off to an upgrade, updates terminal status, loads server status and
 * raises Connected; OnDisconnecting ends the session and OnDisconnected clears state and raises
 * Disconnected. _connected, _transitionState and ServerStatus are read and written under the
 * client's ConnectionLock. _transitionState makes a nested OnConnected or OnDisconnected during a
 * transition return early. ExecuteOnThisConnection points the client interface's connection
 * override at this instance for the duration of one action.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Syrator;
using Syrator.AuthorizationService.Client;
using Syrator.Core;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Foundation;
using Syrator.Foundation.Connections;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Connectivity;
using Pos.Exceptions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Upgrade;
using Pos.InStoreClientServiceProxy;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows.Eventing;
using Pos.Windows.Exceptions;
using Pos.Windows.Models;
using Pos.Windows.Service;
using Pos.ClientService;

namespace Pos.Windows.Connectivity
{
	public class PosWindowsClientConnection : PosServiceClientConnection, IExecuteConnectionRequests, IConnectionMonitor, IBoundEventProcessor
	{
		/// <summary>
		/// Passed to the maintenance-service message sender as the wait between resends.
		/// </summary>
		private const int DelayForResendingMessagesInMs = 5000;
		/// <summary>
		/// Passed to the same sender as its attempt limit; the failure log quotes this number.
		/// </summary>
		private const int MaxNumberOfAttempts = 3;
		/// <summary>
		/// Set true only by LoadConnectionStatus after a successful handshake; cleared by
		/// ConnectionAttemptFailed and OnDisconnected.
		/// </summary>
		private bool _connected;
		private readonly Func<ITerminalRoleAssignmentService> _terminalRoleAssignmentFactory;
		private readonly EventController _eventController;
		private readonly Func<IInterprocessService> _interProcessCommunicatorFactory;
		private readonly ILogger<PosWindowsClientConnection> _logger;
		private readonly IPosWindowsClient _poswindowsClient;
		/// <summary>
		/// True once a session has been fully set up; OnDisconnecting sends EndSession only while
		/// this is set, then clears it.
		/// </summary>
		private bool _sessionStarted;
		private readonly Func<ITerminalStatusService> _terminalStatusServiceFactory;
		/// <summary>
		/// Connecting or Disconnecting while a handshake or teardown is running, so a re-entrant
		/// OnConnected or OnDisconnected can tell it is nested and return early.
		/// </summary>
		private TransitionState _transitionState = TransitionState.None;
		/// <summary>
		/// Changes together with UseVirtual in the Switch methods and is passed to
		/// SetConnectedToVirtual on the next handshake.
		/// </summary>
		private bool _isClientSelfSufficient = false;

		public IExecuteConnectionRequests Connection
		{
			get { return this; }
		}

		public EnvironmentInfo EnvironmentInfo { get; private set; }

		public IEventReceiver EventReceiver
		{
			get { return _eventController; }
		}

		public PosServiceProxy EventRouter
		{
			get { return PosService; }
		}

		public bool IsConnected
		{
			get
			{
				lock (_poswindowsClient.ConnectionLock)
				{
					return _connected;
				}
			}
		}

		/// <summary>
		/// Reflects the server's own reported online flag, kept by UpdateServerStatus, not
		/// _connected, so it can be false while IsConnected is true.
		/// </summary>
		public bool IsConnectedToDataCenter
		{
			get
			{
				lock (_poswindowsClient.ConnectionLock)
				{
					return ServerStatus.Online;
				}
			}
		}

		public bool IsConnectedToMaster
		{
			get
			{
				lock (_poswindowsClient.ConnectionLock)
				{
					// A connection to a master counts only for a non-virtual, connected link to an
					// InStoreMasterServer.
					return !UseVirtual && ServerType == ServerType.InStoreMasterServer && _connected;
				}
			}
		}

		/// <summary>
		/// True only when connected and the server type recorded at the last full handshake is
		/// InStoreApi.
		/// </summary>
		public bool IsConnectedToServiceHost
		{
			get { return IsConnected && ServerType == ServerType.InStoreApi; }
		}

		/// <summary>
		/// Virtual connections listen to a subset of topics; real ones listen to all of them.
		/// </summary>
		public bool ListenToAllTopics
		{
			get { return !UseVirtual; }
		}

		public IPosService PosRepository
		{
			get { return PosService; }
		}

		public event EventHandler Connected;
		public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;
		public event EventHandler Disconnected;
		public event EventHandler ReconnectFailed;
		public event EventHandler ServerStatusChanged;
		/// <summary>
		/// One instance whose Online flag UpdateServerStatus changes in place.
		/// </summary>
		protected ServerStatus ServerStatus { get; } = new ServerStatus();
		/// <summary>
		/// Assigned only at the end of a full handshake, so a failed or upgrade-interrupted attempt
		/// leaves the previous value.
		/// </summary>
		public ServerType ServerType { get; private set; }
		public bool UseVirtual { get; private set; }

		/// <summary>
		/// Whether requests may go to the in-store frontend service instead (the register's connection says).
		/// </summary>
		public virtual bool CanRouteRequestsToInStoreFrontendService => false;

		/// <summary>
		/// The factories are stored, not called, so each service is resolved again at every use.
		/// </summary>
		public PosWindowsClientConnection(
			ILoggerFactory loggerFactory,
			ConnectionSettings settings,
			bool useVirtual,
			Guid groupId,
			IPosWindowsClient poswindowsClient,
			Func<ITerminalStatusService> terminalStatusServiceFactory,
			Func<ITerminalRoleAssignmentService> terminalRoleAssignmentFactory,
			Func<IInterprocessService> interProcessCommunicatorFactory,
			Guid clientInstanceId
			)
			: base(loggerFactory, settings, useVirtual, groupId, clientInstanceId)
		{
			_logger = loggerFactory.CreateLogger<PosWindowsClientConnection>();

			UseVirtual = useVirtual;

			_eventController = new EventController(this, loggerFactory.CreateLogger<EventController>());

			// Only the first connection built registers its EventController globally; later
			// instances keep theirs private.
			if (!Syrator.Services.ServiceProvider.Instance.HasAlreadyBeenRegistered<EventController>())
			{
				Syrator.Services.ServiceProvider.Instance.RegisterInstance(_eventController);
			}

			_poswindowsClient = poswindowsClient;
			_terminalStatusServiceFactory = terminalStatusServiceFactory;
			_terminalRoleAssignmentFactory = terminalRoleAssignmentFactory;
			_interProcessCommunicatorFactory = interProcessCommunicatorFactory;
		}

		/// <summary>
		/// Supplies the token, terminal identity, override flag and system information from the
		/// owning client.
		/// </summary>
		private bool BeginSession(out BeginSessionResult result)
		{
			return BeginSession(_poswindowsClient.Token,
								_poswindowsClient.TerminalType,
								_poswindowsClient.TerminalNumber,
								_poswindowsClient.Settings.EnableSessionOverride,
								_poswindowsClient.SystemInformation,
								out result);
		}

		/// <summary>
		/// Each known server rejection becomes a ConnectionFailed event with a matching reason and
		/// returns false with result left null. A hosting conflict, concurrency overflow or
		/// communication error disconnects instead; the last two also return a result wrapping the
		/// exception. Exception types not caught here propagate to OnConnected's handlers.
		/// </summary>
		protected virtual bool BeginSession(
			byte[] token,
			TerminalType type,
			short number,
			bool enableSessionOverride,
			SystemInformation systemInformation,
			out BeginSessionResult result
			)
		{
			result = null;
			// A lambda cannot capture an out parameter, so the request writes to this local and it
			// is copied out afterwards.
			BeginSessionResult localResult = null;

			try
			{
				MakeRequest(() =>
				{
					localResult = _poswindowsClient.ClientInterface.BeginSession(
						token,
						type,
						number,
						enableSessionOverride,
						systemInformation);
				});
				result = localResult;
			}
			catch (DuplicateClientException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.DuplicateClient);
				return false;
			}
			catch (InactiveTerminalException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.InactiveTerminal);
				return false;
			}
			catch (InvalidTerminalException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.InvalidTerminal);
				return false;
			}
			catch (InvalidTokenException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.InvalidToken);
				return false;
			}
			catch (LocationDisabledException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.LocationDisabled);
				return false;
			}
			catch (LocationNotFoundException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.LocationNotFound);
				return false;
			}
			catch (NoSettingsException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.NoSettings);
				return false;
			}
			catch (TerminalHostingException)
			{
				_logger.LogDebug("Master connected to server.  Attempting reconnect to it.");
				Disconnect(DisconnectReason.Terminated);
				return false;
			}
			catch (TerminalTypeMismatchException)
			{
				RaiseConnectionFailed(ConnectionFailureReason.TerminalTypeMismatch);
				return false;
			}
			catch (BeginSessionConcurrencyExceededException ex)
			{
				Disconnect(DisconnectReason.BeginSessionConcurrencyExceeded);
				result = new BeginSessionResult(ex);
				return false;
			}
			catch (CommunicationException ex)
			{
				Disconnect();
				result = new BeginSessionResult(ex);
				return false;
			}

			// Reached only on success, so result is non-null here.
			ProcessServerTime(result.ServerTime);
			return true;
		}

		/// <summary>
		/// Disconnects first, then clears the flag and marks the server offline, which raises
		/// ServerStatusChanged only if it had been online.
		/// </summary>
		private void ConnectionAttemptFailed()
		{
			Disconnect();
			_connected = false;
			UpdateServerStatus(false);
		}

		protected override void CreateProxies()
		{
			base.CreateProxies();
			// Subscriptions are held in a queue; ProcessUpgrade calls ProcessEventSubscriptions
			// before it starts an upgrade.
			PosService.QueueEventSubscriptions = true;
		}

		protected override void Dispose(bool disposing)
		{
			// Setting PosService to null makes OnDisconnecting skip its EndSession request.
			if (PosService != null)
			{
				PosService.Dispose();
				PosService = null;
			}
			base.Dispose(true);
		}

		/// <summary>
		/// Runs the action pinned to this connection and returns true if it completes. Timeouts,
		/// transport failures and invalid sessions become a Disconnect with a matching reason and a
		/// false result. A ClientException is sorted by its OriginalException and rethrown
		/// unchanged when that inner type is not recognised.
		/// </summary>
		public bool ExecuteAndHandleConnectionErrors(Action requestAction)
		{
			try
			{
				ExecuteOnThisConnection(requestAction);
				return true;
			}
			catch (RequestTimeoutException ex)
			{
				_logger.LogInformation(ex, "Timed out connecting to data center " + ex.Address);
				Disconnect(DisconnectReason.BeginSessionTimeout);
				return false;
			}
			catch (CommunicationException ex)
			{
				_logger.LogInformation(ex, "Failed connecting to data center " + ex.Address);
				Disconnect(DisconnectReason.ServerCommunicationFailure);
				return false;
			}
			catch (ServerCommunicationException ex)
			{
				_logger.LogInformation(ex, "Failed connecting to data center");
				Disconnect(DisconnectReason.ServerCommunicationFailure);
				return false;
			}
			catch (InvalidSessionException ex)
			{
				_logger.LogInformation(ex, "Invalid session failure when connecting to data center");
				Disconnect(DisconnectReason.InvalidSession);
				return false;
			}
			catch (ClientException ex)
			{
				var innerException = ex.OriginalException;

				if (innerException is InvalidSessionException)
				{
					Disconnect(DisconnectReason.InvalidSession);
				}
				else if (innerException is RequestTimeoutException)
				{
					Disconnect(DisconnectReason.BeginSessionTimeout);
				}
				else if (innerException is TransportDisconnectedException)
				{
					Disconnect(DisconnectReason.ServerCommunicationFailure);
				}
				else if (innerException is ServerCommunicationException)
				{
					Disconnect(DisconnectReason.ServerCommunicationFailure);
				}
				else
				{
					// A bare throw keeps the ClientException's original stack trace.
					throw;
				}

				// All handled ClientException cases log this same message, whatever the inner
				// type.
				_logger.LogInformation(ex, "Invalid session failure when connecting to data center");
				return false;
			}
		}

		public void ExecuteOnThisConnection(Action requestedAction)
		{
			// Saving and restoring the previous override in finally lets calls nest and restores
			// the override even when the action throws.
			PosWindowsClientConnection originalConnection = ClientInterface.ConnectionOverride;
			ClientInterface.ConnectionOverride = this;
			try
			{
				//do what the routine needs to do 
				requestedAction();
			}
			finally
			{
				ClientInterface.ConnectionOverride = originalConnection;
			}
		}

		/// <summary>
		/// Publishes the server's reported online flag before marking the link connected; if
		/// GetServerStatus throws, OnConnected's catch blocks handle the failure.
		/// </summary>
		private bool LoadConnectionStatus(ServerType serverType)
		{
			var serverStatus = PosService.GetServerStatus(60000);
			UpdateServerStatus(serverStatus.Online);
			lock (_poswindowsClient.ConnectionLock)
			{
				_connected = true;
			}
			return true;
		}

		/// <summary>
		/// BeginSession, EndSession and ProcessEventSubscriptions all go through this hook, so a
		/// subclass can wrap every server request in one place; the base runs it inline.
		/// </summary>
		protected virtual void MakeRequest(Action requestAction)
		{
			requestAction();
		}

		protected override bool OnConnected()
		{
			_logger.LogDebug("OnConnected called");

			lock (_poswindowsClient.ConnectionLock)
			{
				if (_transitionState == TransitionState.Connecting)
				{
					// This is the start of a reconnect
					// We will be performing a new BeginSession.
					return true;
				}

				// Set under the lock before any network work, so a nested call sees Connecting and
				// returns at once.
				_transitionState = TransitionState.Connecting;
			}

			bool returnValue;
			try
			{
				_logger.LogDebug("Attempting BeginSession");

				BeginSessionResult result;
				// A false result means BeginSession has already raised ConnectionFailed or
				// disconnected, so nothing more is cleaned up here.
				if (!BeginSession(out result))
				{
					_logger.LogDebug("BeginSession: false");
					return false;
				}

				_logger.LogDebug("BeginSession: true");

				lock (_poswindowsClient.ConnectionLock)
				{
					// Stored before the upgrade check because RequestUpgradeInstallation and
					// ProcessUpgrade read EnvironmentInfo.UpgradeUrl.
					EnvironmentInfo = result.EnvironmentInfo;

					if (result.UpgradeInfo != null)
					{
						// We want to prevent what appears to be a server bug that would cause us to
						// force an upgrade when the client is actually running the target version.
						if (UpgradeHelper.GetCurrentVersion() < result.UpgradeInfo.Version)
						{
							// Result blocks until the async request finishes; an unsuccessful
							// request drops the session as invalid.
							if (!RequestUpgradeInstallation(result.UpgradeInfo, result.ServerType).Result)
							{
								Disconnect(DisconnectReason.InvalidSession);
								return false;
							}

							// Once the upgrade is requested the method returns here, so the backup
							// endpoint is not recorded, _sessionStarted stays false, terminal status
							// is not set and Connected is not raised for this session.
							return base.OnConnected();
						}
					}

					// A master server that reports a backup endpoint has it recorded as an
					// InStoreApi endpoint with the terminal role service.
					if (result.ServerType == ServerType.InStoreMasterServer && result.EnvironmentInfo.BackupEndpointDetails != null)
					{
						var serverDetails = new BackupEndpointDetails(
							result.EnvironmentInfo.BackupEndpointDetails.IpAddress,
							result.EnvironmentInfo.BackupEndpointDetails.MachineId,
							result.EnvironmentInfo.BackupEndpointDetails.TerminalId,
							ServerType.InStoreApi);
						_terminalRoleAssignmentFactory().UpdateServerEndpoint(serverDetails);
					}

					_sessionStarted = true;
				}

				if (UseVirtual)
				{
					// A false status update aborts the handshake without ConnectionAttemptFailed;
					// the finally block still resets the transition state.
					if (!_terminalStatusServiceFactory().SetConnectedToVirtual(_isClientSelfSufficient)) return false;
				}
				else
				{
					if (!_terminalStatusServiceFactory().SetConnectedToServer()) return false;
				}

				if (!LoadConnectionStatus(result.ServerType)) return false;

				// ServerType is assigned after _connected is set and before Connected is raised,
				// so handlers see both properties updated.
				ServerType = result.ServerType;

				RaiseConnected();
			}
			catch (RequestTimeoutException)
			{
				ConnectionAttemptFailed();
				return false;
			}
			catch (CommunicationException)
			{
				ConnectionAttemptFailed();
				return false;
			}
			catch (InvalidSessionException)
			{
				ConnectionAttemptFailed();
				return false;
			}
			catch (SettingsLocationMismatchException e)
			{
				// This mismatch is logged and rethrown rather than turned into a failed attempt.
				_logger.LogError(e, "Unhandled exception during client connection.");
				throw;
			}
			catch (Exception ex)
			{
				const string exceptionText = "Unhandled exception during client handshake sequence.";
				_logger.LogCritical(ex, exceptionText);
				// Any other failure is published to the synchronization status publisher before
				// the attempt is treated as failed.
				Syrator.Services.ServiceProvider.Instance
				               .ResolveInstance<IClientSynchronizationTaskStatusPublisher>(true)
				               .PublishFailure("POS Windows Client Connection Initialization", Enums.ClientSynchronizationTaskFailureReasons.UnknownError, ExceptionHelper.ToString(ex));
				ConnectionAttemptFailed();
				return false;
			}
			finally
			{
				lock (_poswindowsClient.ConnectionLock)
				{
					// Reset only if still Connecting, so a state set by some other path is left
					// alone.
					if (_transitionState == TransitionState.Connecting)
					{
						_transitionState = TransitionState.None;
					}
				}
			}


			// Only a fully successful handshake reaches the base handler.
			returnValue = base.OnConnected();
			return returnValue;
		}

		protected virtual void OnConnectionFailed(ConnectionFailedEventArgs args)
		{
			var handler = ConnectionFailed;
			handler?.Invoke(this, args);
		}

		protected override void OnDisconnected()
		{
			// While terminating, the status updates and Disconnected event are skipped and only
			// the base handler runs.
			if (!Terminating)
			{
				_sessionStarted = false;
				lock (_poswindowsClient.ConnectionLock)
				{
					if (_transitionState == TransitionState.Disconnecting)
					{
						// This is likely a controlled disconnect as a result
						// of the reconnect we got to next.  We don't want to
						// prematurely notify the TerminalStatusService.
						return;
					}

					_transitionState = TransitionState.Disconnecting;
				}

				try
				{
					// The server is marked offline before the flag is cleared and Disconnected is
					// raised, so handlers see consistent state.
					UpdateServerStatus(false);

					lock (_poswindowsClient.ConnectionLock)
					{
						_connected = false;
					}

					RaiseDisconnected();
				}
				finally
				{
					lock (_poswindowsClient.ConnectionLock)
					{
						if (_transitionState == TransitionState.Disconnecting)
						{
							_transitionState = TransitionState.None;
						}
					}
				}
			}
			base.OnDisconnected();
		}

		protected override void OnDisconnecting()
		{
			// EndSession is best effort: communication errors are ignored silently, other errors
			// are logged, and the flag is cleared either way so a second disconnect does not send
			// it again.
			if (_sessionStarted)
			{
				try
				{
					if (PosService != null)
					{
						MakeRequest(()=> { _poswindowsClient.ClientInterface.EndSession(); });
					}
				}
				catch (CommunicationException)
				{ }
				catch (Exception ex)
				{
					const string exceptionText = "Unhandled exception during client reverse handshake sequence.";
					_logger.LogCritical(ex, exceptionText);
				}
				_sessionStarted = false;
			}
			base.OnDisconnecting();
		}

		protected override void OnReconnectFailed()
		{
			var handler = ReconnectFailed;
			handler?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Compares server time with local UTC. Example: a 30-second gap resets the system clock, a
		/// 0.5-second gap does nothing, and an 8-day gap is only logged as an error because
		/// anything from 7 days up is refused. The clock is never set while a debugger is attached.
		/// </summary>
		private void ProcessServerTime(DateTime serverTime)
		{
			var difference = DateTime.UtcNow - serverTime;
			var secondsDifference = Math.Abs(difference.TotalSeconds);

			if (_logger != null)
			{
				_logger.LogDebug(String.Format("Server Time: {0}", serverTime.ToLocalTime()));
				_logger.LogDebug(String.Format("Local Time: {0}", DateTime.Now));

				if (secondsDifference >= TimeSpan.FromDays(7).TotalSeconds)
				{
					var sb = new StringBuilder();
					sb.AppendLine(String.Format("Difference is {0} seconds. Local clock will not be updated.", secondsDifference));
					sb.AppendLine(String.Format("Local Time: {0}", DateTime.Now));
					sb.AppendLine(String.Format("Server Time: {0}", serverTime.ToLocalTime()));

					_logger.LogError(sb.ToString());
				}
				else if (secondsDifference >= 1)
				{
					try
					{
						if (!Debugger.IsAttached)
						{
							_logger.LogInformation(String.Format("Difference is {0} seconds, updating local clock.", secondsDifference));
							Syrator.DateTimeHelper.SetSystemTime(serverTime);
						}
						else
							_logger.LogInformation("Local clock would not update due to debugger being attached to the process");
					}
					catch (SecurityException e)
					{
						_logger.LogError(e, "The current Windows user account does not have the required privileges to run this application.");
					}
				}
			}
		}

		/// <summary>
		/// Queued subscriptions are processed before the upgrade starts; EnvironmentInfo must
		/// already hold the upgrade URL.
		/// </summary>
		private void ProcessUpgrade(UpgradeInfo upgradeInfo, ServerType serverType)
		{
			MakeRequest(() => { _poswindowsClient.ClientInterface.ProcessEventSubscriptions(); });
			UpgradeService.Instance.Upgrade(upgradeInfo, serverType, EnvironmentInfo.UpgradeUrl);
		}

		private void RaiseConnected()
		{
			var handler = Connected;
			handler?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The int overload is protected so a subclass can raise reasons outside this enum.
		/// </summary>
		private void RaiseConnectionFailed(ConnectionFailureReason reason)
		{
			RaiseConnectionFailed((int)reason);
		}

		protected void RaiseConnectionFailed(int reason)
		{
			var e = new ConnectionFailedEventArgs(reason);
			OnConnectionFailed(e);
		}

		private void RaiseDisconnected()
		{
			var handler = Disconnected;
			handler?.Invoke(this, EventArgs.Empty);
		}

		private void RaiseServerStatusChanged()
		{
			var handler = ServerStatusChanged;
			handler?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// With the feature flag on and no self-upgrade flag set on the application, it asks the
		/// maintenance service to install, with resends, and launches that upgrade on success.
		/// Every other route, including a failed send, falls through to the terminal upgrading
		/// itself. Any exception gives false, which makes OnConnected drop the session.
		/// </summary>
		private async Task<bool> RequestUpgradeInstallation(UpgradeInfo upgradeInfo, ServerType serverType)
		{
			try
			{
				if (Syrator.Services.ServiceProvider.Instance.GetService<IFeatureFlagValueService>().GetValue("InStore.UseSyratorMaintenanceServiceForUpgrades"))
				{
					if (((PosApp)System.Windows.Application.Current).ShouldPerformUpgradeOnSelf)
					{
						const string msg = "Syrator Maintenance Service failed to perform upgrade and terminal software is performing upgrade on itself";
						var ex = new UpgradeFailedException(msg);
						_logger.LogCritical(ex, msg);
					}
					else
					{
						_logger.LogInformation("InStore.UseSyratorMaintenanceServiceForUpgrades is true and BMS is performing the upgrade");

						// The version is sent as its first three components, with the terminal
						// type's enum name as description.
						var installMessage = new TerminalInstallMessage
						{
							VersionToInstall = upgradeInfo.Version.ToString(3),
							TerminalDescription = Enum.GetName(typeof(TerminalType), PosWindowsClient.Instance.TerminalType)
						};

						// Send a message to BMS that POS will upgrade
						InterprocessResult messageSendingResult = await UpgradeService.Instance.SendMessageToMaintenanceServiceTask(
							installMessage, 
							_interProcessCommunicatorFactory, 
							DelayForResendingMessagesInMs,
							MaxNumberOfAttempts);
						if (messageSendingResult.WasSuccessful)
						{
							// Request upgrade because we were able to alert BMS that the upgrade might remotely occur.
							Windows.Service.UpgradeService.Instance.LaunchMaintenanceServiceUpgradeTask(upgradeInfo, ServerType.InStoreApi, EnvironmentInfo.UpgradeUrl, _interProcessCommunicatorFactory, installMessage);
							_logger.LogInformation($"BMS successfully performed the upgrade");
							return true;
						}

						_logger.LogCritical(
							messageSendingResult.Exception, 
							$"Failed to send message to BMS after {MaxNumberOfAttempts} tries and terminal software is performing upgrade on itself");
					}
				}

				_logger.LogInformation("Terminal software is performing the upgrade");
				ProcessUpgrade(upgradeInfo, serverType);
				return true;
			}
			catch (Exception ex)
			{
				_logger.LogCritical(ex, $"FAILED to Request Upgrade Installation due to an EXCEPTION. \nUPGRADE INFO: {upgradeInfo}");
				return false;
			}
		}

		/// <summary>
		/// Compare-and-set under the lock, with the event raised after the lock is released;
		/// setting the value it already has raises nothing.
		/// </summary>
		private void UpdateServerStatus(bool online)
		{
			var changed = false;
			lock (_poswindowsClient.ConnectionLock)
			{
				if (ServerStatus.Online != online)
				{
					_logger.LogInformation(String.Format("ServerStatus changed - Online: {0}", online));
					ServerStatus.Online = online;
					changed = true;
				}
			}
			if (changed)
			{
				RaiseServerStatusChanged();
			}
		}

		//Needed for the IBoundEventProcessor members.
		void IBoundEventProcessor.UpdateServerStatus(bool online)
		{
			// Explicit interface member that forwards to the private method of the same name.
			UpdateServerStatus(online);
		}

		public void SwitchToVirtualConnection(Syrator.Foundation.ConnectionSettings connectionSettings)
		{
			// The flags change before the settings do, so the next OnConnected calls
			// SetConnectedToVirtual with the self-sufficient flag.
			UseVirtual = true;
			_isClientSelfSufficient = true;
			SetConnectionSettings(connectionSettings, true);
		}

		public void SwitchToNonVirtualConnection(Syrator.Foundation.ConnectionSettings connectionSettings)
		{
			// Clears both flags, so the next handshake reports a server connection through
			// SetConnectedToServer.
			UseVirtual = false;
			_isClientSelfSufficient = false;
			SetConnectionSettings(connectionSettings, false);
		}

		//Needed for the IExecuteConnectionRequests member.
		void IExecuteConnectionRequests.Connect()
		{
			// Explicit interface member that forwards to the inherited Connect.
			Connect();
		}
	}
}
