using System;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Views;
using Pos.Windows;
using Pos.Windows.Interfaces;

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
            RegisterStart.RegisterInStoreFrontendServices(ServiceProvider, PosWindowsClient.ClientInterface);
            if (!ApplicationUtility.TryInitializeClient(client))
            {
                ApplicationUtility.ShutdownApplication();
                return;
            }

            RegisterStart.RegisterOrderingServices(ServiceProvider, client, ApplicationUtility);
            RegisterStart.StartClientServices(ServiceProvider, client);
            var mainView = new MainView();
            mainView.InitializeMainView();
            MainWindow = mainView;
            MainWindow.Show();
            SuccessfulLaunch = true;
        }
    }
}
