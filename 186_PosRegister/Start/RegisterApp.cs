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
using Pos.Register.Interfaces.Views;
using Pos.Register.Service;
using Pos.Register.InStoreApi.Services;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Logging;
using Pos.Windows.Service;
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
            : base(CreateServices())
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

        /// <summary>
        /// The services the register's parts register, with the settings of app.config
        /// ("pos.logging") and appsettings.json beside the program.
        /// </summary>
        internal static IServiceCollection CreateServices()
        {
            var configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true)
                .Build();
            var logging = (LoggingConfiguration)System.Configuration.ConfigurationManager.GetSection("pos.logging");

            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(configuration);
            // The register's client holds the client interface (created before the client, handed in).
            services.AddSingleton<IClientInterface>(_ => PosWindowsClient.ClientInterface);
            services.AddLogging(builder => builder.SetMinimumLevel(logging?.MinimumLogLevel ?? LogLevel.Information));
            services.AddSingleton<ITerminalLoggerFactory, TerminalLoggerFactory>();
            services.AddSingleton<IApplicationValidator, ApplicationValidator>();
            services.AddSingleton<ISyratorApplication>(_ => (ISyratorApplication)Application.Current);
            services.AddSingleton<IApplicationUtility, ApplicationUtility>();
            services.AddInStoreErrorReporting();
            // Critical errors go to the in-store frontend service once the terminal's client has
            // registered it; until then they stay in the error-report database.
            services.AddSingleton<IRemoteErrorReportingClient>(provider => new RemoteErrorReportingClient(
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<ITerminalInStoreFrontendService>(false),
                provider.GetRequiredService<ILogger<RemoteErrorReportingClient>>()));
            services.AddDataAccessServices();
            services.AddSingleton<IDataAccess>(_ => new SqlCeDataAccess(configuration.GetConnectionString("Register")));
            services.AddRegisterAlertingServices();
            services.AddDalneTo();
            services.AddRegisterPublisherServices();
            services.AddRegisterStateSynchronizationServices();
            services.AddInStoreApiServices();
            services.AddSingleton<IEndOfDayService, RegisterEndOfDayService>();
            return services;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ApplicationUtility = ServiceProvider.GetRequiredService<IApplicationUtility>();
            ApplicationUtility.HandleDelayStartupCommandLineArgument(e.Args);
            ApplicationUtility.HandleSingleInstanceCommandLineArgument(e.Args);
            ApplicationUtility.SetHardwareAccelerationSettings();

            StartClientServices(ServiceProvider, PosWindowsClient.Instance);
            MainWindow = (Window)Activator.CreateInstance(Type.GetType(MainViewTypeName, throwOnError: true));
            ((IMainView)MainWindow).InitializeMainView();
            MainWindow.Show();
            SuccessfulLaunch = true;
        }

        /// <summary>
        /// Starts the register's services that follow the client's state events and the in-store
        /// feature flags: alerting (160), the data feeds (161, 164) and the in-store API monitoring
        /// (167). Runs with the register's client, before the main view (which reads the client as
        /// it loads).
        /// </summary>
        internal static void StartClientServices(IServiceProvider services, IPosWindowsClient client)
        {
            var featureFlags = (InStoreFeatureFlagsService)Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>();
            services.GetRequiredService<IAlertService>().Initialize(client, featureFlags);
            services.GetRequiredService<IOrderDataFeedClient>().Initialize(client, featureFlags);
            services.GetRequiredService<IRegisterDataFeedController>().Initialize();
            services.GetRequiredService<IInStoreApiMonitoringService>().Initialize(featureFlags, client);
        }

        /// <summary>
        /// The logger factory the register's parts resolve as ITerminalLoggerFactory.
        /// </summary>
        private sealed class TerminalLoggerFactory : ITerminalLoggerFactory
        {
            private readonly ILoggerFactory _loggerFactory;

            public TerminalLoggerFactory(ILoggerFactory loggerFactory)
            {
                _loggerFactory = loggerFactory;
            }

            public void AddProvider(ILoggerProvider provider) => _loggerFactory.AddProvider(provider);

            public ILogger CreateLogger(string categoryName) => _loggerFactory.CreateLogger(categoryName);

            public void Dispose()
            {
            }
        }
    }
}
