using System;
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Syrator.AuthorizationService.Client;
using Syrator.Maintenance.WindowsService.Constants.NativeStructs;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;

namespace Enterprise.Tests.Maintenance
{
    /// <summary>The service's settings as app.config and the terminal's JSON file would give them.</summary>
    internal sealed class TestAppConfig : IAppConfig
    {
        public IConfiguration JsonConfig { get; } = new ConfigurationBuilder().Build();
        public int BmsVersionCheckFrequencyInSeconds => 21600;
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
        public bool IsTerminalAndServiceInformationPopulated => TerminalInformation != null && ServiceDetails != null;
        public event EventHandler<EventArgs> ServiceDetailsChanged;
        public event EventHandler<EventArgs> TerminalInformationChanged;
        public event EventHandler<EventArgs> TerminalSoftwareVersionChanged;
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
        public int WTSEnumerateSessionsWin32(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount) => 0;
        public uint WTSGetActiveConsoleSessionIdWin32() => 1;
        public uint WTSQueryUserTokenWin32(uint SessionId, ref IntPtr phToken)
        {
            phToken = new IntPtr(1);
            return 1;
        }
    }

    /// <summary>A signed-in terminal's bearer token (the in-store sign-in service is not part of these tests).</summary>
    internal sealed class FixedTokenProvider : ISecurityTokenProvider
    {
        public void ClearCurrentSecurityToken() { }
        public Task<JwtSecurityToken> GetSecurityTokenAsync() => Task.FromResult<JwtSecurityToken>(null);
        public Task<string> GetSecurityTokenStringAsync() => Task.FromResult("terminal-token");
    }
}
