/*
 * Base WPF application that builds the service provider, sets up logging, registers shared
 * services with the Syrator service locator and brings the database schema up to date before the
 * app runs. It installs one unhandled-exception handler: the dispatcher handler when a debugger is
 * attached, the AppDomain handler otherwise. Both handlers end the process with exit code -1, in
 * some cases after starting a new instance. Static helpers read the client settings to decide
 * whether errors are reported remotely and which properties each report carries.
 */
using Syrator.Extensions.Logging.Legacy;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Pos.Windows
{
    public abstract class PosApp : Application, ISyratorApplication
    {
        public abstract string ApplicationName { get; set; }

        protected IApplicationUtility ApplicationUtility { get; set; }

        /// <summary>
        /// Must be set before ShouldPerformUpgradeOnSelf is read, since LINQ Any throws on a null
        /// array.
        /// </summary>
        public string[] CommandLineArgs
        {
            protected get;
            set;
        }

        public ILoggerFactory LoggerFactory { get; }

        public static Microsoft.Extensions.DependencyInjection.ServiceProvider ServiceProvider { get; set; }

        public bool ShouldPerformUpgradeOnSelf
        {
            get
            {
                // Matches regardless of case, so "/upgradeself" also counts.
                return CommandLineArgs.Any(arg => string.Equals(arg, "/UpgradeSelf", StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Decides how the AppDomain handler reacts: restart with a message once launched, close
        /// with a message before.
        /// </summary>
        public bool SuccessfulLaunch
        {
            get;
            set;
        }

        private static readonly object LockObject = new object();

        /// <summary>
        /// Guarded by LockObject so at most one replacement instance is launched even if several
        /// threads fail at once.
        /// </summary>
        private static bool _restarting;

        private readonly ILogger _logger;

        protected PosApp(IServiceCollection serviceCollection)
        {
            // Stored in a static property, so each construction replaces the provider seen by the
            // rest of the app.
            ServiceProvider = serviceCollection.BuildServiceProvider();
            LoggerFactory = ServiceProvider.GetRequiredService<ITerminalLoggerFactory>();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(LoggerFactory);

            _logger = LoggerFactory.CreateLogger(GetType());
            _logger.LogInformation("Logging Initialized.");

            // Logs the configured minimum level at that same level; the formatter returns the
            // message unchanged.
            var level = ((LoggingConfiguration)(ConfigurationManager.GetSection("pos.logging"))).MinimumLogLevel;
            var message = "Minimum logging level set to " + level.ToString();
            _logger.Log(level, default(EventId), message, null, (o, e) => { return o; });

            Syrator.Services.ServiceProvider.Instance.RegisterInstance(ServiceProvider.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingMonitor>());
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(ServiceProvider.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingService>());
            // Blocks the constructor until the schema migration finishes.
            ServiceProvider.GetRequiredService<ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();


            if (Debugger.IsAttached)
            {
                DispatcherUnhandledException += Application_DispatcherUnhandledException;
            }
            else
            {
                AppDomain.CurrentDomain.UnhandledException += AppDomain_UnhandledException;
            }
        }

        private void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Address-in-use socket errors and IO errors hide the dialog and still allow a restart
            // even before a successful launch.
            bool suppressMessageBox = false;
            var socketException = e.ExceptionObject as SocketException;
            if (socketException != null && socketException.SocketErrorCode == SocketError.AddressAlreadyInUse)
            {
                suppressMessageBox = true;
            }
            else if (e.ExceptionObject is IOException)
            {
                suppressMessageBox = true;
            }

            // Without a logger the error goes to the Windows event log.
            if (_logger == null)
            {
                string msg = Pos.Windows.Resources.UserMessages.UnhandledException + ". \r\nMessage: " + ((Exception)e.ExceptionObject).Message + " \r\n" + ((Exception)e.ExceptionObject).StackTrace;
                EventLog.WriteEntry("Harbor " + ApplicationName, msg, EventLogEntryType.Error);
            }
            else
            {
                _logger.LogCritical((Exception)e.ExceptionObject, Pos.Windows.Resources.UserMessages.UnhandledException);
            }

            // Restarts only after a successful launch or a hidden-dialog error, and never under a
            // debugger.
            if ((SuccessfulLaunch || suppressMessageBox) && !Debugger.IsAttached)
            {
                bool restart = false;
                lock (LockObject)
                {
                    if (!_restarting)
                    {
                        restart = true;
                        _restarting = true;
                    }
                }

                if (restart)
                {
                    ApplicationUtility.LaunchApplication();
                }
            }

            // After launch the restart message appears only while an employee is logged in; before
            // launch the close message appears unless the error hides it.
            string message = null;
            if (SuccessfulLaunch)
            {
                if (PosWindowsClient.ClientInterface.CurrentEmployeeId != 0)
                {
                    message = String.Format(Pos.Windows.Resources.UserMessages.ApplicationMustRestart, "Harbor POS");
                }
            }
            else
            {
                if (!suppressMessageBox)
                {
                    message = String.Format(Pos.Windows.Resources.UserMessages.ApplicationMustClose, "Harbor POS");
                }
            }

            if (message != null)
            {
                MessageBox.Show(message);
            }

            // Normally "throw" would be used here for an AppDomainUnhandledException, but we are closing the app, so this is more appropriate
            Environment.Exit(-1);
        }

        /// <summary>
        /// On address-in-use socket errors or IO errors it starts a new instance and exits;
        /// otherwise it shows a message when a main window exists and then exits.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (e.Exception is SocketException && (e.Exception as SocketException).SocketErrorCode == SocketError.AddressAlreadyInUse)
            {
                RestartApplication();
            }
            else if (e.Exception is IOException)
            {
                RestartApplication();
            }
            else if (MainWindow != null)
            {
                MessageBox.Show(MainWindow, Pos.Windows.Resources.UserMessages.UnhandledDispatcherException);
            }

            Environment.Exit(-1);
        }

        /// <summary>
        /// Whether error reporting is enabled for remote servers
        /// </summary>
        /// <returns>
        /// <c>true</c> if remote reporting is enabled; otherwise, <c>false</c>.
        /// </returns>
        public static bool GetIsRemoteErrorReportingEnabled<T>() where T : PosClientSettings
        {
            // We do not report unhandled exception if we are debugging
            bool enabled = !Debugger.IsAttached;

            // Check to see if error reporting has been disabled in the POS client
            T configuration = ConfigurationsProvider<T>.Instance.Load();
            if (configuration == null)
            {
                // Assume everything ok
                return enabled;
            }
            // Reporting is turned off only when debug settings exist and their logging flag
            // disables it.
            var debugSettings = configuration.Diagnostics.Debug;
            if (debugSettings != null && debugSettings.Logging.DisableRemoteErrorReporting)
            {
                enabled = false;
            }

            return enabled;
        }

        /// <summary>
        /// Get All Properties that will be present on each error report sent.
        /// </summary>
        public static Dictionary<String, Object> GetLoggerProperties<T>() where T : PosClientSettings
        {
            // Stays empty when no configuration loads, so reports then carry no extra properties.
            Dictionary<String, Object> properties = new Dictionary<string, Object>();

            // Get Entry Assembly
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            T configuration = ConfigurationsProvider<T>.Instance.Load();
            if (configuration == null)
            {
                return properties;
            }
            properties.Add("LocationId", configuration.LocationId);
            properties.Add("TerminalNumber", configuration.TerminalNumber);

            // Add Version and Application name of the posclient
            AssemblyName posclientAssemblyName = entryAssembly.GetName();
            // Version and name come from the entry assembly, the executable that started the
            // process.
            properties.Add("Version", posclientAssemblyName.Version.ToString());
            properties.Add("ApplicationName", posclientAssemblyName.Name);

            return properties;
        }

        /// <summary>
        /// This is Pos.Client Specific Code that allow the Pos.Client application
        /// to start itself after the previous instance was shutdown by a call to Environment.Exit.
        /// </summary>
        private static void RestartApplication()
        {
            // Starts the same executable with "/WaitUntilOnlyInstance" and then exits this
            // process.
            Process.Start(Process.GetCurrentProcess().MainModule.FileName, "/WaitUntilOnlyInstance");
            Environment.Exit(-1);
        }
    }


}
