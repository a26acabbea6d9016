using System;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Service;
using Pos.Register.Views;
using Pos.Windows;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using Syrator.Integration.OrderEvents.Interfaces;

namespace Pos.Register
{
    /// <summary>
    /// The register program: PosApp with the register's services, started single-instance,
    /// connecting to the service host and showing the main register window (MainView) once the
    /// terminal's state is loaded.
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
            RegisterStart.StartCriticalErrorReporting(ServiceProvider);
            if (!ApplicationUtility.TryInitializeClient(client))
            {
                ApplicationUtility.ShutdownApplication();
                return;
            }

            RegisterStart.RegisterOrderingServices(ServiceProvider, client, ApplicationUtility);
            RegisterStart.SubscribeChangesetAnalysis(client);
            RegisterStart.StartClientServices(ServiceProvider, client);
            RegisterStart.StartStateServices(ServiceProvider, client);
            // The report grids' styles (GridUtility reads them from the application's resources).
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(ResourcePaths.GridReports) });
            // The user defined buttons' template (180), which no theme attribute points WPF at.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(ResourcePaths.UserDefinedButtonControl) });

            // The main view once the terminal's state is loaded: the first synchronization after
            // the connection (GetCurrentState), which the subscription manager reports.
            var connectionEvents = ServiceProvider.GetRequiredService<IConnectionEventService>();
            EventHandler stateInitialized = null;
            stateInitialized = (sender, args) =>
            {
                connectionEvents.StateInitialized -= stateInitialized;
                // The terminal's cash drawers and the printers that drive them are in its loaded state.
                RegisterStart.InitializeCashDrawers(LoggerFactory);
                Dispatcher.BeginInvoke(new Action(ShowMainView));
            };
            connectionEvents.StateInitialized += stateInitialized;
            // The terminal's status to the maintenance service (141) once connected (179's monitor,
            // registered by the registrar), sent again until the main view closes.
            var terminalStatus = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ITerminalStatusMonitor>(true);
            connectionEvents.Connected += (sender, args) => terminalStatus.HandleConnected();
            // The state load, the end-of-day events, the connectivity model and the service host's
            // events (handed to the connection's event controller) follow the connection.
            Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Service.IServiceManager>(true).Initialize();
            Syrator.Services.ServiceProvider.Instance.ResolveInstance<IWindowSubscriptionManager>(true).Subscribe();
            // A register with a Hosting section hosts the POS service, then connects to it as every
            // terminal does, its own subscription manager subscribed beside the registrar's.
            RegisterStart.StartHosting(ServiceProvider, client);
            RegisterStart.Connect(client, LoggerFactory, connections => RegisterStart.SubscribeRegister(ServiceProvider, client, connections));
        }

        /// <summary>
        /// The main view over the loaded state, with the order status events set up from the
        /// location's settings; end of day may run once it is up.
        /// </summary>
        private void ShowMainView()
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            locator.ResolveInstance<IOrderStatusEventProcessor>(true).Initialize(PosWindowsClient.ClientInterface);
            var mainView = new MainView();
            mainView.InitializeMainView();
            mainView.Closed += locator.ResolveInstance<ITerminalStatusMonitor>(true).MainView_OnClosed;
            MainWindow = mainView;
            MainWindow.Show();
            locator.ResolveInstance<IEndOfDayPrerequisitesMonitor>(true).SetRegisterDoneLoading(true);
            SuccessfulLaunch = true;
        }
    }
}
