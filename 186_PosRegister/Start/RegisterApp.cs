using System;
using System.Configuration;
using System.IO;
using System.Windows;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Register.Alerting;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.DalneTo;
using Pos.Register.Data.DataAccess;
using Pos.Register.DataPublisher;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Register.InStoreApi;
using Pos.Register.InStoreApi.Services;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Logging;
using Pos.Windows.Service;
using Pos.Windows.Utilities;
using Syrator.Extensions.DependencyInjection;
using Syrator.Extensions.Logging.Legacy;
using Syrator.InStore.Logging.ErrorReporting;

namespace Pos.Register
{
    /// <summary>
    /// The register program: PosApp with the register's services, started single-instance, showing
    /// the main register window (MainView).
    /// </summary>
    public class RegisterApp : PosApp
    {
        public RegisterApp(string[] args)
            : base(RegisterStart.CreateServices())
        {
            CommandLineArgs = args;
        }

        public override string ApplicationName { get; set; } = "Register";

        // Named, not referenced: 186's MainView is out of Enterprise until its gaps close; the start
        // takes it as soon as it builds.
        internal const string MainViewTypeName = "Pos.Register.Views.MainView, Enterprise";

        [STAThread]
        public static int Main(string[] args)
        {
            return new RegisterApp(args).Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ApplicationUtility = ServiceProvider.GetRequiredService<IApplicationUtility>();
            ApplicationUtility.HandleDelayStartupCommandLineArgument(e.Args);
            ApplicationUtility.HandleSingleInstanceCommandLineArgument(e.Args);
            ApplicationUtility.SetHardwareAccelerationSettings();

            var client = RegisterStart.CreateClient(ApplicationUtility, LoggerFactory);
            if (!ApplicationUtility.TryInitializeClient(client))
            {
                ApplicationUtility.ShutdownApplication();
                return;
            }

            RegisterStart.StartClientServices(ServiceProvider, client);
            MainWindow = (Window)Activator.CreateInstance(Type.GetType(MainViewTypeName, throwOnError: true));
            MainWindow.Show();
            SuccessfulLaunch = true;
        }
    }
}
