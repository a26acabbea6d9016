/*
 * Runs the startup guards and the shutdown sequence for the Windows point-of-sale client. The
 * startup checks prompt the user and exit the process when the clock looks unset, when the user
 * lacks the system time privilege, or when another copy holds the named single-instance mutex. A
 * copy started with /WaitUntilOnlyInstance instead waits for the older copy and, after 30 seconds,
 * kills it. Shutdown disconnects the hub, disposes services and terminates the runtime, then stops
 * the WPF application on its dispatcher.
 */
using Syrator;
using Syrator.Net;
using Pos.Settings;
using Pos.State;
using Pos.State.Persistence;
using Pos.InStoreClientService.Hosting;
using Pos.Windows.EventArguments;
using Pos.Windows.Interfaces;
using Pos.Windows.Resources;
using Pos.Windows.Service;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Syrator.Win32;
using Syrator.Foundation;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Credit.Core;
using Pos.InterprocessCommunication;
using Microsoft.Extensions.Logging;
using System.Threading;
using Pos.Client;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Globalization;
using System.Windows.Markup;
using Pos.Windows;
using Pos.Windows.Constants;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Syrator.Services;
using InStore.SignalR;

namespace Pos.Windows.Utilities
{
   public class ApplicationUtility : IApplicationUtility
    {
      /// <summary>
      /// Handle of the named mutex. When InstanceExists creates the mutex fresh, the handle stays
      /// open here, so the name remains taken while this process runs.
      /// </summary>
      private static IntPtr _mutexPtr;
      private readonly IApplicationValidator _applicationValidator;
      private readonly ILogger<IApplicationUtility> _logger;

      public string ApplicationName { get; }

      public bool IsKitchen { get; set; }

      public event EventHandler<DialogMessageEventArgs> DialogMessageReceived;

      public ApplicationUtility(ILogger<IApplicationUtility> logger, IApplicationValidator applicationValidator, ISyratorApplication syratorApplication)
      {
         _logger = logger;
         _applicationValidator = applicationValidator;
         ApplicationName = syratorApplication.ApplicationName;
      }

      /// <summary>
      /// Any exception while reading the token privileges counts as missing rights, so the caller
      /// exits instead of continuing.
      /// </summary>
      private bool DoesUserHaveSystemTimeRights()
      {
         try
         {
            return UserHasSeSystemtimePrivilege();
         }
         catch (UnauthorizedAccessException)
         {
            return false;
         }
         catch (Exception)
         {
            return false;
         }
      }

      public void ExitOnInvalidLocalClock()
      {
         _logger?.LogDebug("[Automation] - Beginning to check Application Validator time is valid...");
         if (!_applicationValidator.IsValidLocalDateTime())
         {
            WindowController.PromptUser(UserMessages.InvalidLocalDateTime);
            // Exits with the current Environment.ExitCode, which is 0 unless something has set it.
            Environment.Exit(Environment.ExitCode);
         }
         _logger?.LogDebug("[Automation] - End check Application Validator time is valid...");
      }

      public void ExitOnInvalidSystemTimeRights()
      {
         _logger?.LogDebug("[Automation] - Beginning to check performance system time...");
         // The privilege check is skipped entirely while a debugger is attached.
         if (!Debugger.IsAttached && !DoesUserHaveSystemTimeRights())
         {
            WindowController.PromptUser(UserMessages.UserSystemTimeRightRequired);
            Environment.Exit(Environment.ExitCode);
         }
         _logger?.LogDebug("[Automation] - End check performance system time...");
      }

      public void HandleDelayStartupCommandLineArgument(string[] commandLineArguments)
      {
         _logger?.LogDebug("[Automation] - Beginning to check delay startup command...");
         // Matches the first argument that contains /DelayStartup in any letter case, so
         // /delaystartup=15 also counts.
         var delayStartup = commandLineArguments.FirstOrDefault(arg => arg.ToLower(CultureInfo.InvariantCulture).Contains("/DelayStartup".ToLower(CultureInfo.InvariantCulture)));

         if (string.IsNullOrWhiteSpace(delayStartup))
         {
            return;
         }

         int seconds;

         // Uses the first run of digits in that argument, so /DelayStartup:15 blocks this thread
         // for 15 seconds. An argument with no digits fails to parse and skips the delay, and 0
         // returns early without the end log.
         if (int.TryParse(Regex.Match(delayStartup, @"\d+").Value, out seconds))
         {
            if (seconds == 0) return;

            _logger.LogInformation(string.Format(UserMessages.DelayingClientStartup, seconds));
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
         }
         _logger?.LogDebug("[Automation] - End check delay startup command...");
      }

      public void HandleSingleInstanceCommandLineArgument(string[] commandLineArguments)
      {
         _logger?.LogDebug("[Automation] - Beginning to check single instance is running...");
         // The argument must equal /WaitUntilOnlyInstance exactly, ignoring case, which is the
         // argument LaunchApplication passes to the copy it starts.
         if (commandLineArguments.Any(arg => string.Equals(arg, "/WaitUntilOnlyInstance", StringComparison.InvariantCultureIgnoreCase)))
         {
            // Two processes of this name are allowed here: this copy and the one it replaces. A
            // third means another relaunch is already in progress.
            if(!_applicationValidator.IsValidNumberOfProcessesRunning(2))
            {
               //client is already running and being upgraded
               _logger.LogError(UserMessages.ClientIsUpgrading);
               Environment.Exit(Environment.ExitCode);
            }
            WaitUntilOnlyInstance();
         }
         else if (InstanceExists())
         { 
            WindowController.PromptUser(string.Format(UserMessages.ExitDueToMultipleInstances, ApplicationName));
            _logger.LogError(string.Format(UserMessages.InstanceExists, ApplicationName));
            Environment.Exit(Environment.ExitCode);
         }
         _logger?.LogDebug("[Automation] - End check single instance is running...");
      }

      private bool InstanceExists()
      {
         _logger?.LogDebug("[Automation] - Beginning to check instance is exists...");
         var securityAttributes = new Win32Utilities.SECURITY_ATT
         {
            nLength = Marshal.SizeOf(typeof(Win32Utilities.SECURITY_ATT)),
            lpSecurityDescriptor = IntPtr.Zero,
            bInheritHandle = false
         };

         var mutexName = System.Windows.Forms.Application.ProductName + " " + ApplicationName;
         // Requests initial ownership of a mutex named from the product and application names, so
         // each application of the product gets its own name.
         _mutexPtr = Win32Utilities.CreateMutex(ref securityAttributes, true, mutexName);
         var err = Marshal.GetLastWin32Error();
         _logger?.LogDebug("[Automation] - End check instance is exists...");
         // A nonzero last error, such as the name already existing, means another copy holds the
         // mutex, so this handle is released and closed. On zero the handle stays in _mutexPtr.
         if (err != 0)
         {
            _ = _mutexPtr;
            Win32Utilities.ReleaseMutex(_mutexPtr);
            Win32Utilities.CloseHandle(_mutexPtr);
            return true;
         }

         if (err == 0)
         {
            _ = _mutexPtr;
            return false;
         }

         return true;
      }

      public void LaunchApplication()
      {
         var currentAssemblyPath = Process.GetCurrentProcess().MainModule.FileName;
         // The relaunch starts only when this is the sole process of its name; the new copy then
         // waits in WaitUntilOnlyInstance until this one exits.
         if (!_applicationValidator.IsValidNumberOfProcessesRunning(1))
         {
            _logger.LogError(UserMessages.ClientAlreadyRunning);
            return;
         }

         Process.Start(currentAssemblyPath, "/WaitUntilOnlyInstance");
      }

      public void RaiseDialogMessageReceived(string message)
      {
         DialogMessageReceived?.Invoke(this, new DialogMessageEventArgs(message));
      }

      public void SetHardwareAccelerationSettings()
      {
         // A missing or unparsable setting leaves the flag false, which keeps hardware rendering
         // on.
         bool.TryParse(ConfigurationValues.DisableHardwareAcceleration, out var disableHardwareAcceleration);

         if (disableHardwareAcceleration)
         {
            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
         }
      }

      public void SetLocationSettingsCulture(ILocationSettings locationSettings)
      {
         _logger?.LogDebug("[Automation] - Beginning to set Location Settings Culture...");
         var locationCultureInfo = locationSettings.Options.Location.Culture;
         // With no culture configured, the thread cultures and the WPF language keep their
         // defaults.
         if (locationCultureInfo == null) return;

         _logger?.LogDebug("[Automation] - Beginning to set locationCultureInfo to CurrentCulture of the thread...");
         Thread.CurrentThread.CurrentCulture = locationCultureInfo;
         _logger?.LogDebug("[Automation] - End set locationCultureInfo to CurrentCulture of the thread...");

         _logger?.LogDebug("[Automation] - Beginning to set locationCultureInfo to CurrentUICulture of the thread...");
         Thread.CurrentThread.CurrentUICulture = locationCultureInfo;
         _logger?.LogDebug("[Automation] - End set locationCultureInfo to CurrentUICulture of the thread...");

         // After the assignments above, CurrentCulture is the location culture, so WPF elements
         // default to its language for formatting. WPF allows this metadata override only once per
         // type, so this method should run once per process.
         FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
         _logger?.LogDebug("[Automation] - End set Location Settings Culture...");
      }
      public void SetRegisterConfig()
      {
      }

      public void ShutdownApplication()
      {
         //resolving the ServiceManager if it is registered
         var serviceManager = Syrator.Services.ServiceProvider.Instance?.ResolveInstance<IServiceManager>(false);

         //Disconnecting from signalr hub
         var hub = Syrator.Services.ServiceProvider.Instance?.ResolveInstance<IInStoreHubClientInterface>(false);
         // The hub is disconnected before services are disposed and the runtime is terminated. A
         // missing provider or service is skipped through the null checks.
         hub?.DisconnectFromHub();
        
         serviceManager?.Dispose();
         
         // Errors from terminating the runtime are logged and swallowed inside ShutdownRuntime, so
         // the WPF shutdown below still runs.
         ShutdownRuntime();

         // Invoke blocks until the dispatcher thread has run Shutdown, so this method may be
         // called from a background thread.
         Application.Current.Dispatcher.Invoke(() =>
         {
            Application.Current.Shutdown();
         });
      }

      private void ShutdownRuntime()
      {
         try
         {
            // Terminate the Runtime
            PosWindowsClient.Instance?.Terminate();
         }
         catch (Exception ex)
         {
            _logger?.LogCritical(ex, UserMessages.UnhandledExceptionDuringTermination);
         }
      }

      private void TerminateOtherInstances(out Process currentProcess)
      {
         _logger?.LogDebug("[Automation] - Beginning to terminate other instances...");
         var process = Process.GetCurrentProcess();

         var processName = process.ProcessName;

         // Every other process with this executable's process name is killed; the current process
         // is excluded by Id and returned through the out parameter.
         var list = Process.GetProcessesByName(processName).Where(i => i.Id != process.Id);
         foreach (var p in list)
         {
            p.Kill();
         }
         currentProcess = process;
         _logger?.LogDebug("[Automation] - End terminate other instances...");
      }

      //Validating if the client got initialized or not
      public bool TryInitializeClient(PosWindowsClient client)
      {
         if (!client.Initialize())
         {
            _logger.LogError(UserMessages.ClientFailedToInitialize);
            return false;
         }

         return true;
      }

      private bool UserHasSeSystemtimePrivilege()
      {
         var securityTokenDescriptions = Advapi32.GetListOfUserTokenPrivileges(WindowsIdentity.GetCurrent());
         // Rights count as granted only when the token's privilege list contains the resource
         // privilege name exactly.
         return securityTokenDescriptions.Contains(UserMessages.ChangeSystemTimePrivilegeName);
      }

      private void WaitUntilOnlyInstance()
      {
         _logger?.LogDebug("[Automation] - Beginning to wait until instance is running...");
         var start = DateTime.UtcNow;

         // Starting five seconds in the past makes the first pass log at once; after that the wait
         // message repeats at most every five seconds.
         var lastAutomationLog = DateTime.UtcNow.AddSeconds(-5);
         while (InstanceExists())
         {
            if (DateTime.UtcNow.Subtract(lastAutomationLog).TotalSeconds >= 5)
            {
               _logger.LogInformation(UserMessages.WaitUntilOnlyInstance);
               lastAutomationLog = DateTime.UtcNow;
            }
            //This is a bad situation, but after 30 seconds we are going to forcefully take down the older processes know as legacy to let the new upgrade code run.
            if (DateTime.UtcNow.Subtract(start).TotalSeconds > 30)
            {
               // Once 30 seconds have passed, each further pass kills the other instances again
               // until the mutex can be taken.
               _logger.LogInformation(UserMessages.ForcefullyTerminatingOtherInstancesDueToTimerExpiration);
               TerminateOtherInstances(out var currentProcess);
               var processName = currentProcess?.ProcessName ?? "Unknown";
               _logger.LogWarning(string.Format(UserMessages.ProcessExists, processName));
            }

            // Polls once a second, and each pass calls InstanceExists, which closes its handle
            // when the mutex is held elsewhere and keeps it on success.
            Thread.Sleep(1000);
         }
         _logger?.LogDebug("[Automation] - End wait until instance is running...");
      }
   }
}
