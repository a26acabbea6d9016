using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Utilities;
using Pos.Kitchen.DataAccess;
using Pos.Kitchen.Factories;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.Models;
using Pos.Kitchen.ViewModel;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Config;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Logging;
using Pos.Windows.Service;
using Pos.Windows.Utilities;
using Syrator.Extensions.DependencyInjection;
using Syrator.Extensions.Logging.Legacy;
using Syrator.FeatureFlags.Abstractions;
using Syrator.InStore.Logging.ErrorReporting;

namespace Pos.Kitchen
{
    /// <summary>
    /// The kitchen display program (Kitchen.exe, the process the maintenance service watches): PosApp in
    /// kitchen mode with the kitchen's models, view models and factories (120), which they resolve
    /// through PosApp.ServiceProvider, started single-instance, with Kitchen.cfg beside it, showing
    /// the kitchen's main view, with the kitchen's client connected to the service host.
    /// </summary>
    public class KitchenApp : PosApp
    {
        public KitchenApp(string[] args)
            : base(CreateServices())
        {
            CommandLineArgs = args;
        }

        public override string ApplicationName { get; set; } = "Kitchen";

        [STAThread]
        public static int Main(string[] args)
        {
            return new KitchenApp(args).Run();
        }

        /// <summary>
        /// The services the kitchen's parts resolve, with the settings of app.config ("pos.logging")
        /// and appsettings.json beside the program.
        /// </summary>
        internal static IServiceCollection CreateServices()
        {
            var configuration = new ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true)
                .Build();
            var logging = (LoggingConfiguration)System.Configuration.ConfigurationManager.GetSection("pos.logging");

            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(configuration);
            services.AddLogging(builder => builder.SetMinimumLevel(logging?.MinimumLogLevel ?? LogLevel.Information).AddSyratorInStoreLogging(GetIsRemoteErrorReportingEnabled<KitchenClientSettings>()));
            services.AddSingleton<ITerminalLoggerFactory, TerminalLoggerFactory>();
            services.AddSingleton<IApplicationValidator, ApplicationValidator>();
            services.AddSingleton<ISyratorApplication>(_ => (ISyratorApplication)Current);
            services.AddSingleton<IApplicationUtility, ApplicationUtility>();
            // What the client's subscription manager and application service resolve.
            services.AddSingleton<IConnectionEventService, ConnectionEventService>();
            services.AddSingleton<IEndOfDayService, EndOfDayService>();
            services.AddInStoreErrorReporting();
            // The kitchen registers no in-store frontend service and starts no monitor of its
            // critical errors: they stay in the error-report database.
            services.AddSingleton<IRemoteErrorReportingClient>(provider => new RemoteErrorReportingClient(
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<ITerminalInStoreFrontendService>(false),
                provider.GetRequiredService<ILogger<RemoteErrorReportingClient>>()));

            // The kitchen state and the factories the screens create their parts with.
            services.AddSingleton<IKitchenStateRepository, KitchenStateRepository>();
            services.AddSingleton<IItemFactory, ItemFactory>();
            services.AddSingleton<IKeyboardFactory, KeyboardFactory>();
            services.AddSingleton<IKeyIngredientFactory, KeyIngredientFactory>();
            services.AddSingleton<IOrderCardFactory, OrderCardFactory>();
            services.AddSingleton<ISummaryFactory, SummaryFactory>();

            // One of each for the screen.
            services.AddSingleton<IMainModel, MainModel>();
            services.AddSingleton<IMainViewModel, MainViewModel>();
            services.AddSingleton<ConnectivityModel>();
            services.AddSingleton<IConnectivityModel>(provider => provider.GetRequiredService<ConnectivityModel>());
            services.AddSingleton<IBaseConnectivityModel>(provider => provider.GetRequiredService<ConnectivityModel>());
            services.AddSingleton<IConnectivityViewModel, ConnectivityViewModel>();
            services.AddSingleton<IApplicationStateModel, ApplicationStateModel>();
            services.AddSingleton<IApplicationStateViewModel, ApplicationStateViewModel>();
            services.AddSingleton<IKeyboardViewModel, KeyboardViewModel>();
            services.AddSingleton<IRecallOrderModel, RecallOrderModel>();
            services.AddSingleton<IRecallOrderViewModel, RecallOrderViewModel>();
            services.AddSingleton<ISummaryDisplayModel, SummaryDisplayModel>();
            services.AddSingleton<ISummaryDisplayViewModel, SummaryDisplayViewModel>();
            services.AddSingleton<IDialogModel, DialogModel>();
            services.AddSingleton<IDialogViewModel, DialogViewModel>();
            services.AddSingleton<IDisplayStatusBarModel, DisplayStatusBarModel>();
            services.AddSingleton<IDisplayStatusBarViewModel, DisplayStatusBarViewModel>();
            services.AddSingleton<IKeyboardModel, KeyboardModel>();
            services.AddSingleton<IKeyIngredientSummaryModel, KeyIngredientSummaryModel>();
            services.AddSingleton<IKeyIngredientSummaryViewModel, KeyIngredientSummaryViewModel>();
            services.AddSingleton<IPromptModel, PromptModel>();

            // One for each view, order card, item, key and key ingredient; an item's model and view
            // model share the scope ItemFactory creates for it.
            services.AddTransient<IBumpModel, BumpModel>();
            services.AddTransient<IBumpViewModel, BumpViewModel>();
            services.AddTransient<IBumpBarModel, BumpBarModel>();
            services.AddTransient<IBumpBarViewModel, BumpBarViewModel>();
            services.AddTransient<IOrderCardDisplayViewModel, OrderCardDisplayViewModel>();
            services.AddTransient<IOrderCardModel, OrderCardModel>();
            services.AddTransient<IOrderCardViewModel, OrderCardViewModel>();
            services.AddTransient<IOrderCardRowModel, OrderCardRowModel>();
            services.AddTransient<IOrderCardRowViewModel, OrderCardRowViewModel>();
            services.AddTransient<ISummaryItemModel, SummaryItemModel>();
            services.AddTransient<IViewStatusBarModel, ViewStatusBarModel>();
            services.AddTransient<IViewStatusBarViewModel, ViewStatusBarViewModel>();
            services.AddTransient<IOrderCardDisplayModel, OrderCardDisplayModel>();
            services.AddTransient<IItemDisplayModel, ItemDisplayModel>();
            services.AddTransient<IItemDisplayViewModel, ItemDisplayViewModel>();
            services.AddTransient<IItemModel, ItemModel>();
            services.AddScoped<IItemViewModel, ItemViewModel>();
            services.AddTransient<IItemModifierModel, ItemModifierModel>();
            services.AddTransient<IItemModifierViewModel, ItemModifierViewModel>();
            services.AddTransient<ISummaryModifierModel, SummaryModifierModel>();
            services.AddTransient<IKeyModel, KeyModel>();
            services.AddTransient<IKeypadModel, KeypadModel>();
            services.AddTransient<IKeyIngredientModel, KeyIngredientModel>();
            services.AddTransient<IKeyIngredientViewModel, KeyIngredientViewModel>();
            return services;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ApplicationUtility = ServiceProvider.GetRequiredService<IApplicationUtility>();
            ApplicationUtility.IsKitchen = true;
            ApplicationUtility.HandleDelayStartupCommandLineArgument(e.Args);
            ApplicationUtility.HandleSingleInstanceCommandLineArgument(e.Args);
            ApplicationUtility.SetHardwareAccelerationSettings();

            // The kitchen's client (Kitchen.cfg) and the services of every terminal that its
            // connection and state run with (179); the events of the location go to its state once
            // the connection's synchronization has subscribed to them, on each connection.
            var client = KitchenClient.Create(ApplicationUtility, ServiceProvider.GetRequiredService<IBaseConnectivityModel>(), LoggerFactory);
            if (!ApplicationUtility.TryInitializeClient(client))
            {
                ApplicationUtility.ShutdownApplication();
                return;
            }

            new KitchenServiceProviderRegistrar(client, ApplicationUtility, LoggerFactory).RegisterServices();
            var locator = Syrator.Services.ServiceProvider.Instance;
            locator.ResolveInstance<IServiceManager>().Initialize();
            locator.ResolveInstance<IWindowSubscriptionManager>().Subscribe();
            // The terminal's status to the maintenance service (141) once connected (179's monitor,
            // registered by the registrar), sent again until the main view closes.
            var terminalStatus = locator.ResolveInstance<ITerminalStatusMonitor>(true);
            ServiceProvider.GetRequiredService<IConnectionEventService>().Connected += (sender, args) => terminalStatus.HandleConnected();

            // The kitchen controls' templates (145), which no theme attribute points WPF at.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Enterprise;component/Themes/Generic.xaml") });

            var settings = ConfigurationsProvider<KitchenClientSettings>.Instance.Load();
            MainWindow = new MainView(ServiceProvider.GetRequiredService<IMainViewModel>(), ServiceProvider.GetRequiredService<IConnectivityViewModel>())
            {
                Title = ApplicationName,
                WindowState = settings?.OverrideCustomSize == true ? WindowState.Normal : WindowState.Maximized,
                Topmost = settings?.DisableTopMost != true,
            };
            MainWindow.Closed += terminalStatus.MainView_OnClosed;
            if (settings?.OverrideCustomSize == true)
            {
                MainWindow.Width = settings.CustomWidth;
                MainWindow.Height = settings.CustomHeight;
            }

            // Once the kitchen state is read, the window is kept in front as the terminal is set up.
            var applicationState = ServiceProvider.GetRequiredService<IApplicationStateViewModel>();
            ServiceProvider.GetRequiredService<IMainModel>().Initialized += (sender, args) => Dispatcher.Invoke(applicationState.UpdateProperties);
            MainWindow.Show();
            SuccessfulLaunch = true;

            // Connects once the window waits for it; the connection tries again after a failed attempt.
            client.ConnectivityViewModel.Connect();
            Task.Run(() =>
            {
                try
                {
                    client.PrimaryConnection.Connect();
                }
                catch (Syrator.Foundation.CommunicationException)
                {
                }
            });
        }

        /// <summary>
        /// 179's registrar as the kitchen runs it: the application service and the feature flags
        /// that the services of every terminal resolve.
        /// </summary>
        private sealed class KitchenServiceProviderRegistrar : WindowsServiceProviderRegistrar
        {
            private readonly IApplicationUtility _applicationUtility;

            public KitchenServiceProviderRegistrar(KitchenClient client, IApplicationUtility applicationUtility, ILoggerFactory loggerFactory)
                : base(client, PosWindowsClient.ClientInterface, client.PrimaryConnection, client.ConnectivityViewModel,
                    Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>(), loggerFactory, new WindowsServiceConfigurationRepository(),
                    Pos.Windows.Service.UpgradeService.Instance, applicationUtility)
            {
                _applicationUtility = applicationUtility;
            }

            protected override void RegisterApplicationDependencies()
            {
                var locator = Syrator.Services.ServiceProvider.Instance;
                locator.RegisterInstance<IApplicationService>(new WindowsApplicationService(_applicationUtility, Client, ClientInterface, LoggerFactory.CreateLogger<WindowsApplicationService>()),
                    Syrator.Services.AlreadyRegisteredBehaviors.IgnoreIfExists);
                locator.RegisterInstance<IFeatureFlagValueService>(new SessionFeatureFlags(), Syrator.Services.AlreadyRegisteredBehaviors.IgnoreIfExists);
            }
        }

        /// <summary>
        /// The feature flags the kitchen's session brings (the register keeps them in its database,
        /// the kitchen has none); a flag the session does not name reads as false.
        /// </summary>
        private sealed class SessionFeatureFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName)
            {
                var flags = PosWindowsClient.ClientInterface.LastBeginSessionResult?.EnvironmentInfo?.FeatureFlags;
                return flags != null && flags.Values.Any(x => string.Equals(x.Name, featureFlagName, StringComparison.OrdinalIgnoreCase) && x.ToFeatureFlag().Value);
            }
        }

        /// <summary>
        /// The logger factory the kitchen's parts resolve as ITerminalLoggerFactory.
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
