using System;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.DegradedMode;
using Pos.State;
using Pos.State.Events;
using Pos.State.Processing;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Syrator.Foundation.Clients;

namespace Pos.Windows
{
    /// <summary>
    /// The terminal's client process: the one instance the screens reach through Instance, and
    /// the ClientInterface that holds the terminal's state, whose context (the terminal and its
    /// logged-in employee) it is.
    /// </summary>
    public abstract class PosWindowsClient : Syrator.Foundation.Clients.Client, IPosWindowsClient, IDataSetContext
    {
        private static PosWindowsClient _instance;

        /// <summary>
        /// The primary connection as this client opens it (the order list reads its data-center state).
        /// </summary>
        public new Pos.Windows.Connectivity.PosWindowsClientConnection PrimaryConnection => (Pos.Windows.Connectivity.PosWindowsClientConnection)base.PrimaryConnection;

        protected PosWindowsClient(Guid id,
                                   string name,
                                   TerminalType terminalType,
                                   IApplicationUtility applicationUtility,
                                   IBaseConnectivityModel connectivityViewModel,
                                   ILoggerFactory loggerFactory,
                                   IClientInterface clientInterface)
            : base(id, name)
        {
            TerminalType = terminalType;
            ApplicationUtility = applicationUtility;
            ConnectivityViewModel = connectivityViewModel;
            LoggerFactory = loggerFactory;
            ClientInterface = (ClientInterface)clientInterface;
            clientInterface.Context = this;
            _instance = this;
        }

        /// <summary>
        /// The client of this process: the last one created.
        /// </summary>
        public static new PosWindowsClient Instance => _instance;

        public static ClientInterface ClientInterface { get; private set; }

        ClientInterface IPosWindowsClient.ClientInterface => ClientInterface;

        int IDataSetContext.EmployeeId => ClientInterface.CurrentEmployeeId;

        int IDataSetContext.TerminalId => ClientInterface.CurrentTerminalId;

        public event EventHandler<PosEventArgs> EventProcessed;

        public event EventHandler OnGroupSettingsChanged;

        /// <summary>
        /// Raised when the location's settings were published.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// Raised with a published changeset and whether it came from another source than the data server.
        /// </summary>
        public event Action<Pos.Settings.Changes.Changeset, bool> ChangesetPublished;

        public IBaseConnectivityModel ConnectivityViewModel { get; }

        public object ConnectionLock { get; } = new object();

        public DegradedModeStatus DegradedModeStatus { get; set; }

        public bool EndOfDayRunning { get; set; }

        public bool IsBackupPrimary { get; private set; }

        public bool IsMaster { get; set; }

        public Guid LocationId => Settings.LocationId;

        public new PosClientSettings Settings => (PosClientSettings)base.Settings;

        /// <summary>
        /// The machine the terminal runs on, sent with each session's begin (its size and address are not read here).
        /// </summary>
        public SystemInformation SystemInformation { get; set; } = new SystemInformation(Environment.MachineName, Environment.OSVersion.VersionString,
            Environment.Version.ToString(), Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty, 0, 0, string.Empty);

        public short TerminalNumber => Settings.TerminalNumber;

        public TerminalType TerminalType { get; }

        /// <summary>
        /// The terminal's token, sent with each session's begin: none until one is received.
        /// </summary>
        public byte[] Token { get; set; } = new byte[0];

        protected IApplicationUtility ApplicationUtility { get; }

        public void DemoteToSecondary()
        {
            IsMaster = false;
            IsBackupPrimary = false;
        }

        public void PromoteToBackupPrimary()
        {
            IsBackupPrimary = true;
        }

        /// <summary>
        /// Tells the screens about a state event the state processor has applied.
        /// </summary>
        public void PublishStateEvent(EventBase evt, EventProcessOptions options, IState preModifiedState)
        {
            EventProcessed?.Invoke(this, new PosEventArgs(evt, options, preModifiedState));
        }

        public virtual void OnSettingsChanged()
        {
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnChangesetPublished(Pos.Settings.Changes.Changeset changeset, bool notFromDataServer)
        {
            ChangesetPublished?.Invoke(changeset, notFromDataServer);
        }

        public void RaiseGroupSettingsChanged()
        {
            OnGroupSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Logs why, ends the client and shuts the application down (the launcher or the
        /// maintenance service starts it again).
        /// </summary>
        public void Restart(string message)
        {
            Logger?.LogWarning(message);
            Terminate();
            ApplicationUtility?.ShutdownApplication();
        }

        /// <summary>
        /// Initializes the terminal's client interface (its logger and order ids, for this client's
        /// terminal type), then the client.
        /// </summary>
        public override bool Initialize()
        {
            ClientInterface.Initialize(TerminalType);
            return PreApplicationInitialization() && base.Initialize();
        }

        /// <summary>
        /// Runs before the client starts; a terminal's client sets up what its screens need here.
        /// </summary>
        protected virtual bool PreApplicationInitialization()
        {
            return true;
        }

        /// <summary>
        /// Creates the client's connection without connecting it: its handshake resolves the
        /// services the start registers after the client (the terminal status service, the
        /// synchronization publisher), so the start connects it once they are registered.
        /// </summary>
        protected override void InitializeConnection()
        {
            Settings.Connection.InitialConnect = false;
            base.InitializeConnection();
        }

        protected override ILoggerFactory GetLoggerFactory()
        {
            return LoggerFactory;
        }
    }
}
