/*
 * Keeps the Register and Kitchen terminal programs alive. A background loop started by
 * StartTerminalMonitoring runs every 5 seconds. It checks whether each executable exists in the
 * install directory and has a running process, and launches missing processes through the injected
 * launcher. Heartbeat messages arriving through the interprocess router update per-terminal
 * timestamps and statuses in the same fields the loop reads. They also raise private events wired
 * to the service status monitor's handlers, and a heartbeat older than 20 seconds raises the
 * disconnect event.
 */
namespace Syrator.Maintenance.WindowsService.Services
{
    #region Using Statements

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Syrator.Maintenance.WindowsService.Constants;
    using Syrator.Maintenance.WindowsService.CustomEvents;
    using Syrator.Maintenance.WindowsService.Interfaces;
    using Microsoft.Extensions.Logging;

    #endregion Using Statements

    internal sealed class TerminalMonitoringService : ITerminalMonitoringService
    {
        #region Fields

        private readonly IAppConfig _appConfig;
        private readonly string _defaultInstallDirectory;
        private readonly IFileUtility _fileUtility;

        private IInterprocessMessageRouter _interprocessMessageRouter;

        /// <summary>
        /// Status fields start as NotRunning and are recomputed by CheckTerminalStatuses on every
        /// cycle. RunningHeadless is the exception: only a heartbeat can set or clear it.
        /// </summary>
        private TerminalStatus _kitchenTerminalStatus = TerminalStatus.NotRunning;

        /// <summary>
        /// Stays DateTime.MinValue until a heartbeat arrives or StartTerminalMonitoring seeds it,
        /// so an unseeded terminal reads as timed out.
        /// </summary>
        private DateTime _kitchenLastHearbeatReceived;

        private readonly ILoggerWrapper<TerminalMonitoringService> _logger;

        private readonly IMessageValidator _messageValidationHelper;

        private readonly ILaunchAsCurrentUser _terminalLauncher;

        private TerminalStatus _registerTerminalStatus = TerminalStatus.NotRunning;

        private DateTime _registerLastHearbeatReceived;

        private readonly IServiceStatusMonitor _serviceStatusMonitor;

        /// <summary>
        /// Created by StartTerminalMonitoring; its token is the loop's stop signal.
        /// </summary>
        private CancellationTokenSource _terminator;

        #endregion Fields

        #region Properties

        /// <summary>
        /// RunningHeadless, LostConnect, Installed and Running all count as installed, and so does
        /// the initial NotRunning.
        /// </summary>
        public bool IsKitchenInstalled => _kitchenTerminalStatus != TerminalStatus.NotInstalled;

        public bool IsKitchenRunning => _kitchenTerminalStatus == TerminalStatus.Running;

        public bool IsRegisterInstalled => _registerTerminalStatus != TerminalStatus.NotInstalled;

        public bool IsRegisterRunning => _registerTerminalStatus == TerminalStatus.Running;

        private bool IsTerminalSoftwareInstalled => IsRegisterInstalled || IsKitchenInstalled;

        public DateTime KitchenLastHeartBeatReceived => _kitchenLastHearbeatReceived;

        public DateTime RegisterLastHeartBeatReceived => _registerLastHearbeatReceived;

        #endregion Properties

        #region Events

        private event EventHandler KitchenConnected;

        private event EventHandler RegisterConnected;

        private event EventHandler ServiceDisconnected;

        #endregion Events

        #region Constructors

        public TerminalMonitoringService(
            ILoggerWrapper<TerminalMonitoringService> logger,
            IAppConfig appConfig,
            IServiceStatusMonitor serviceStatusMonitor,
            IMessageValidator messageValidationHelper,
            IInterprocessMessageRouter interprocessMessageRouter,
            ILaunchAsCurrentUser terminalLauncher,
            IFileUtility fileUtility,
            IVersionUtility versionUtility)
        {
            _appConfig = appConfig;
            _fileUtility = fileUtility;
            _logger = logger;
            _interprocessMessageRouter = interprocessMessageRouter;
            _serviceStatusMonitor = serviceStatusMonitor;
            _terminalLauncher = terminalLauncher;

            _defaultInstallDirectory = appConfig.DefaultInstallDirectory;
            
            // Connect and disconnect notifications reach the status monitor through these private
            // events; Dispose removes the same handlers.
            KitchenConnected += _serviceStatusMonitor.KitchenConnected;
            RegisterConnected += _serviceStatusMonitor.RegisterConnected;
            ServiceDisconnected += _serviceStatusMonitor.ServiceDisconnected;

            _messageValidationHelper = messageValidationHelper;
            _interprocessMessageRouter.TerminalStatusMessageReceived += OnTerminalStatusMessageReceived;
        }

        #endregion Constructors

        #region Methods

        private void CheckTerminalStatuses()
        {
            // A headless terminal keeps its status here; only a heartbeat with FullyOperational
            // set moves it back to Running.
            if (_registerTerminalStatus != TerminalStatus.RunningHeadless)
            {
                // Whether the executable exists decides installed. An installed terminal then
                // becomes Running if any process named Register exists, otherwise LostConnect.
                // This overwrites a Running status set by a heartbeat.
                _registerTerminalStatus = _fileUtility.FileExists(Path.Combine(_defaultInstallDirectory, "Register.exe")) ? TerminalStatus.Installed : TerminalStatus.NotInstalled;

                if (_registerTerminalStatus == TerminalStatus.Installed)
                {
                    _registerTerminalStatus = Process.GetProcessesByName("Register").Any() ? TerminalStatus.Running : TerminalStatus.LostConnect;
                }
            }

            if (_kitchenTerminalStatus != TerminalStatus.RunningHeadless)
            {
                _kitchenTerminalStatus = _fileUtility.FileExists(Path.Combine(_defaultInstallDirectory, "Kitchen.exe")) ? TerminalStatus.Installed : TerminalStatus.NotInstalled;

                if (_kitchenTerminalStatus == TerminalStatus.Installed)
                {
                    _kitchenTerminalStatus = Process.GetProcessesByName("Kitchen").Any() ? TerminalStatus.Running : TerminalStatus.LostConnect;
                }
            }
        }

        public void Dispose()
        {
            // Only drops the token source reference without cancelling it, so a running loop
            // continues. Call StopTerminalMonitoring first, because afterward it would hit the
            // null field.
            _terminator = null;
            if (_serviceStatusMonitor != null)
            {
                KitchenConnected -= _serviceStatusMonitor.KitchenConnected;
                RegisterConnected -= _serviceStatusMonitor.RegisterConnected;
                ServiceDisconnected -= _serviceStatusMonitor.ServiceDisconnected;
            }

            if (_interprocessMessageRouter != null)
            {
                _interprocessMessageRouter.TerminalStatusMessageReceived -= OnTerminalStatusMessageReceived;
                _interprocessMessageRouter = null;
            }

            GC.SuppressFinalize(this);
            _logger.LogInformation($"{nameof(TerminalMonitoringService)} has been disposed.");
        }

        private bool IsTerminalHeartbeatAlive(DateTime lastheartbeatDateTime)
        {
            // Uses local time on both sides. Example: last heartbeat 10:00:00 and now 10:00:21
            // gives 21 > 20, so the timeout event fires and false is returned. Exactly 20 seconds
            // still counts as alive. Each call that finds a stale heartbeat raises the event
            // again.
            if ((DateTime.Now - lastheartbeatDateTime).TotalSeconds > 20)
            {
                OnTerminalMessageTimeout();
                return false;
            }

            return true;
        }

        private void MonitorTerminal()
        {
            CheckTerminalStatuses();

            // Nothing to do when either terminal is both running and recently heard from. Because
            // of short-circuiting, a live Register means Kitchen is not checked this cycle.
            if ((IsRegisterRunning && IsTerminalHeartbeatAlive(_registerLastHearbeatReceived)) ||
                (IsKitchenRunning && IsTerminalHeartbeatAlive(_kitchenLastHearbeatReceived)))
            {
                return;
            }

            try
            {
                // A terminal is launched only when three things hold: it is installed, it is not
                // in Running state (RunningHeadless, LostConnect and Installed qualify), and its
                // heartbeat is under 20 seconds old. A stale heartbeat skips the launch and raises
                // the disconnect event again.
                if (IsRegisterInstalled && IsTerminalHeartbeatAlive(_registerLastHearbeatReceived) && !IsRegisterRunning)
                {
                    StartProcess(TerminalSoftwareType.Register);
                }

                if (IsKitchenInstalled && IsTerminalHeartbeatAlive(_kitchenLastHearbeatReceived) && !IsKitchenRunning)
                {
                    StartProcess(TerminalSoftwareType.Kitchen);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"FAILED to START Terminal Monitoring Service due to an EXCEPTION");
            }
        }

        private void OnKitchenMessageReceived()
        {
            KitchenConnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnRegisterMessageReceived()
        {
            RegisterConnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnTerminalMessageTimeout()
        {
            _logger.ResetLog(5000);
            ServiceDisconnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnTerminalStatusMessageReceived(object sender, TerminalStatusMessageEventArgs terminalStatusMessageEventArgs)
        {
            _logger.LogDiagnosticDistinct(5000, "Terminal status heartbeat received from terminal process");
            var message = terminalStatusMessageEventArgs.Message;
            try
            {
                ValidateStatusMessage(message);

                // Exact, case-sensitive match on the description; any other description that
                // passes validation is treated as Kitchen.
                if (message.TerminalDescription == "Register")
                {
                    _registerLastHearbeatReceived = DateTime.Now;
                    // FullyOperational false marks the terminal headless, which
                    // CheckTerminalStatuses then leaves untouched.
                    _registerTerminalStatus = message.FullyOperational ? TerminalStatus.Running : TerminalStatus.RunningHeadless;
                    OnRegisterMessageReceived();
                }
                else
                {
                    _kitchenLastHearbeatReceived = DateTime.Now;
                    _kitchenTerminalStatus = message.FullyOperational ? TerminalStatus.Running : TerminalStatus.RunningHeadless;
                    OnKitchenMessageReceived();
                }
            }
            catch (Exception e)
            {
                // A failed validation throws ValidationException from ValidateStatusMessage and
                // lands here, leaving timestamps and statuses unchanged.
                _logger.LogError(e, $"UPGRADE MESSAGE: {message} FAILED VALIDATION CHECK");
            }
        }

        private void StartProcess(TerminalSoftwareType type)
        {
            // No terminal is launched while the status monitor reports an upgrade install in
            // progress.
            if (_serviceStatusMonitor.UpgradeStatus == UpgradeStatus.Installing)
                return;

            _logger.ResetLog(5000);

            // Both launches Kitchen first, then Register, each passing the install directory as
            // the second argument.
            if (type == TerminalSoftwareType.Kitchen || type == TerminalSoftwareType.Both)
            {
                _logger.LogInformation($"{nameof(TerminalMonitoringService)} starting kitchen process");
                var kitchen = "Kitchen.exe";
                _terminalLauncher.LaunchProcess(Path.Combine(_defaultInstallDirectory, kitchen), _defaultInstallDirectory);
            }

            if (type == TerminalSoftwareType.Register || type == TerminalSoftwareType.Both)
            {
                _logger.LogInformation($"{nameof(TerminalMonitoringService)} starting register process");
                var register = "Register.exe";
                _terminalLauncher.LaunchProcess(Path.Combine(_defaultInstallDirectory, register), _defaultInstallDirectory);
            }
        }

        public void StartTerminalMonitoring()
        {
            _logger.LogInformation($"Starting {nameof(TerminalMonitoringService)}");

            _terminator = new CancellationTokenSource();
            // Statuses are computed before the loop starts so that running terminals can have
            // their heartbeat time seeded to now. Without that, the MinValue timestamps would
            // count as timed out on the first cycle.
            CheckTerminalStatuses();

            if (IsRegisterRunning)
            {
                _registerLastHearbeatReceived = DateTime.Now;
            }

            if (IsKitchenRunning)
            {
                _kitchenLastHearbeatReceived = DateTime.Now;
            }

            try
            {
                // The token goes in as the task's state object, not as a cancellation token, and
                // TerminalMonitorTask unboxes it. The continuation only logs when the loop task
                // faults.
                Task.Factory.StartNew(TerminalMonitorTask, _terminator.Token)
                    .ContinueWith(t => { _logger.LogError("Error in TerminalMonitorTask"); },
                        TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (AggregateException ae)
            {
                foreach (var e in ae.Flatten().InnerExceptions)
                {
                    _logger.LogError(e, $"Exception in {nameof(MonitorTerminal)}Task: ");
                }
            }
        }

        public void StopTerminalMonitoring()
        {
            _logger.LogInformation($"Stopping {nameof(TerminalMonitoringService)}");
            // Throws if StartTerminalMonitoring has not run or Dispose has cleared the token
            // source.
            _terminator.Cancel();
        }

        private void TerminalMonitorTask(object arg)
        {
            var cancellationToken = (CancellationToken)arg;

            while (!cancellationToken.IsCancellationRequested)
            {
                MonitorTerminal();
                // Waits 5 seconds between cycles but returns at once when cancellation is
                // signalled, so stopping takes effect without a full sleep.
                cancellationToken.WaitHandle.WaitOne(5000);
            }
        }

        private void ValidateStatusMessage(Pos.InterprocessCommunication.Messages.TerminalStatusMessage message)
        {
            if (!_messageValidationHelper.IsValidTerminalStatusMessage(message))
            {
                throw new ValidationException("Message contains invalid data");
            }
        }

        #endregion Methods
    }
}
