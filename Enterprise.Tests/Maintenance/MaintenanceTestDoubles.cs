/*
 * Test doubles for the maintenance service tests. TestAppConfig gives fixed settings and refuses
 * every update. CapturingLoggerProvider keeps logged text for asserts, and RecordingNativeMethods
 * fakes the Windows session calls while recording the command lines it is asked to start.
 * FixedTokenProvider and CountingHeartbeat replace the sign-in and heartbeat services.
 * MaintenancePipe builds the service's pipe registrations through
 * MaintenanceServiceTests.PipeServices and hands what a terminal sends straight to the object the
 * WCF host would serve.
 */
using System;
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows;
using Pos.Windows.Service;
using Syrator.AuthorizationService.Client;
using Syrator.Maintenance.WindowsService.Constants.NativeStructs;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.InterprocessCommunication;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.Services;

namespace Enterprise.Tests.Maintenance
{
    /// <summary>The service's settings as app.config and the terminal's JSON file would give them.</summary>
    internal sealed class TestAppConfig : IAppConfig
    {
        /// <summary>
        /// An empty configuration: no keys and no sources.
        /// </summary>
        public IConfiguration JsonConfig { get; } = new ConfigurationBuilder().Build();
        public int BmsVersionCheckFrequencyInSeconds => 21600;
        /// <summary>
        /// The same 30 s and 3600 s as the shipped exe.config values that the service test rewrites
        /// to 1 s.
        /// </summary>
        public int LogFileUploadingIntervalSeconds => 30;
        public int LogFolderMonitoringIntervalSeconds => 3600;
        public string BMSLogPath { get; set; }
        public string DefaultInstallDirectory { get; set; }
        public string DefaultUpgradeDirectory { get; set; }
        public string DefaultPatchDirectory { get; set; }
        public string DefaultMsiExtractionDirectory { get; set; }
        public string DefaultPatchNetFinalDirectory { get; set; }
        public int HeartbeatFrequencyInSeconds => 300;
        public string SystemId { get; set; } = "system-1";
        public Guid GroupId { get; set; }
        public bool UseProxyForDownload { get; set; }
        /// <summary>
        /// True only once both are set; ServiceDetails starts as null.
        /// </summary>
        public bool IsTerminalAndServiceInformationPopulated => TerminalInformation != null && ServiceDetails != null;
        /// <summary>
        /// None of these events is ever raised.
        /// </summary>
        public event EventHandler<EventArgs> ServiceDetailsChanged;
        public event EventHandler<EventArgs> TerminalInformationChanged;
        public event EventHandler<EventArgs> TerminalSoftwareVersionChanged;
        /// <summary>
        /// Both updates are refused and leave the current values in place.
        /// </summary>
        public bool TryUpdateServiceDetails(ServiceDetails serviceDetails, bool isValidServiceDetails = false, bool isUpdatedLocation = false) => false;
        public bool TryUpdateTerminalInformation(TerminalInformation terminalInformation) => false;
        public ServiceDetails ServiceDetails { get; set; }
        public string SqliteConnectionString { get; set; }
        public TerminalInformation TerminalInformation { get; set; }
        public int VersionCheckFrequencyInSeconds => 300;
        public LogLevel GetLogLevel() => LogLevel.Information;
        public void Dispose() { }
    }

    /// <summary>Keeps every logged message.</summary>
    internal sealed class CapturingLoggerProvider : ILoggerProvider, ILogger
    {
        public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();
        /// <summary>
        /// Every category gets this same object, so all loggers share one Messages queue.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            => Messages.Enqueue(formatter(state, exception) + (exception == null ? string.Empty : " " + exception));
        public void Dispose() { }
    }

    /// <summary>The Windows session calls, answered as on a machine with a logged-on user; the started command lines are kept.</summary>
    internal sealed class RecordingNativeMethods : INativeMethods
    {
        public ConcurrentQueue<string> StartedCommandLines { get; } = new ConcurrentQueue<string>();
        public bool CloseHandleWin32(IntPtr hSnapshot) => true;
        public bool CreateProcessAsUserWin32(IntPtr hToken, string lpApplicationName, string lpCommandLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes,
            bool bInheritHandle, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation)
        {
            // Records the command line and reports success with an all-zero process information.
            StartedCommandLines.Enqueue(lpCommandLine);
            lpProcessInformation = new PROCESS_INFORMATION();
            return true;
        }
        public bool CreateEnvironmentBlockWin32(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit) => true;
        public bool DestroyEnvironmentBlockWin32(IntPtr lpEnvironment) => true;
        public bool DuplicateTokenExWin32(IntPtr ExistingTokenHandle, uint dwDesiredAccess, IntPtr lpThreadAttributes, int TokenType, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle)
        {
            DuplicateTokenHandle = new IntPtr(2);
            return true;
        }
        /// <summary>
        /// Reports no sessions and leaves the count as it was.
        /// </summary>
        public int WTSEnumerateSessionsWin32(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount) => 0;
        public uint WTSGetActiveConsoleSessionIdWin32() => 1;
        public uint WTSQueryUserTokenWin32(uint SessionId, ref IntPtr phToken)
        {
            phToken = new IntPtr(1);
            // A non-zero return, paired with a non-zero token handle.
            return 1;
        }
    }

    /// <summary>A signed-in terminal's bearer token (the in-store sign-in service is not part of these tests).</summary>
    internal sealed class FixedTokenProvider : ISecurityTokenProvider
    {
        public void ClearCurrentSecurityToken() { }
        /// <summary>
        /// No parsed token; only the string form is given.
        /// </summary>
        public Task<JwtSecurityToken> GetSecurityTokenAsync() => Task.FromResult<JwtSecurityToken>(null);
        public Task<string> GetSecurityTokenStringAsync() => Task.FromResult("terminal-token");
    }

    /// <summary>A heartbeat that is always offline and counts how often it is asked (once per queue drain).</summary>
    internal sealed class CountingHeartbeat : Syrator.Maintenance.WindowsService.Services.IHeartbeatService
    {
        private int _checks;
        public int Checks => _checks;
        /// <summary>
        /// Each read counts, via Interlocked because timer threads read it while the test reads
        /// Checks; the answer is always offline.
        /// </summary>
        public bool IsOnline { get { Interlocked.Increment(ref _checks); return false; } }
        public void Start() { }
        public void Stop() { }
        public void Dispose() { }
    }

    /// <summary>
    /// The maintenance service's end of a terminal's pipe, registered as its program registers it, with its
    /// folder as the terminal's log folder. Mono's WCF has no named-pipe client channel: what the terminal
    /// sends is handed to the object the service's WCF host serves; the status messages its router passes
    /// on (to the terminal monitoring and AppConfigurationManager) are kept.
    /// </summary>
    internal sealed class MaintenancePipe : IInterprocessService, IDisposable
    {
        private readonly Microsoft.Extensions.DependencyInjection.ServiceProvider _services;
        private readonly IInterprocessService _hosted;

        public MaintenancePipe()
        {
            // Its own temp folder, which serves as the install folder, the launcher's folder and
            // the log folder; Dispose deletes it.
            Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "maint-" + Guid.NewGuid().ToString("N"))).FullName;
            // A fresh LoggerFactory with no providers, so nothing is captured.
            _services = MaintenanceServiceTests.PipeServices(new LoggerFactory(), new TestAppConfig { DefaultInstallDirectory = Folder }, Folder);
            Monitoring = (TerminalMonitoringService)_services.GetRequiredService<ITerminalMonitoringService>();
            var router = _services.GetRequiredService<IInterprocessMessageRouter>();
            // Subscribed before routing starts, so no status message is missed.
            router.TerminalStatusMessageReceived += (sender, args) => Received.Enqueue(args.Message);
            router.StartMessageRouting();
            _hosted = (IInterprocessService)_services.GetRequiredService<InterprocessServiceInstanceProvider>().GetInstance(null);
        }

        public string Folder { get; }

        public TerminalMonitoringService Monitoring { get; }

        /// <summary>
        /// Resolves the singleton each time, so every read sees the same monitor.
        /// </summary>
        public ServiceStatusMonitor Status => (ServiceStatusMonitor)_services.GetRequiredService<IServiceStatusMonitor>();

        public ConcurrentQueue<TerminalStatusMessage> Received { get; } = new ConcurrentQueue<TerminalStatusMessage>();

        /// <summary>
        /// 179's monitor as its registrar builds it, over the start's registrations (settings, feature flags), its
        /// log folder this one, telling the service over this pipe.
        /// </summary>
        public TerminalStatusMonitor MonitorOf(IPosWindowsClient client)
        {
            // The start's registrations must already be in the global locator, since settings and
            // feature flags are resolved from it.
            var locator = Syrator.Services.ServiceProvider.Instance;
            var settings = locator.ResolveInstance<IPosClientSettingsProvider>();
            var generator = new TerminalStatusMessageGenerator(settings, client, locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(),
                new Pos.Windows.FileSystem.FileSystemWrapper(), new AssemblyWrapper.AssemblyWrapper(),
                new Syrator.Extensions.Logging.Legacy.SyratorLegacyLoggingOptions { PathAndFileNameBase = Path.Combine(Folder, "Terminal") });
            // Passes this pipe as the monitor's channel, so its messages reach the hosted object.
            return new TerminalStatusMonitor(NullLogger<TerminalStatusMonitor>.Instance, client, this, settings, generator);
        }

        public void Notify(InterprocessMessage message) => _hosted.Notify(message);

        public InterprocessResult SendMessage(InterprocessMessage message, ServiceType serviceType)
        {
            // Handed on whatever serviceType is asked for, and always reported as a success with
            // no error.
            _hosted.Notify(message);
            return new InterprocessResult(true, null);
        }

        public void Dispose()
        {
            // Disposes the singletons before removing the folder they were using.
            _services.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
