/*
 * Keeps the in-store API Windows service and the MQTT client in step with a feature flag on the
 * primary register. Initialize attaches a feature-flag handler and arms a one-shot five-minute
 * timer, but only when the service is installed and the register is master.
 * FeatureFlagsUpdatedHandler writes the flag into EnableInStoreApi, whose setter starts or stops
 * everything when the value changes. CheckServiceStatus re-arms the timer on each run and starts
 * or stops the Windows service when its running state disagrees with the flag. The setter and the
 * timer callback share one lock, so a flag change and a status check never overlap.
 */
using System;
using System.Timers;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.InStoreApi.Services;

public class InStoreApiMonitoringService : IInStoreApiMonitoringService
{
    public const string EnableInStoreApiFeatureFlagName = "Register.EnableInStoreApi";
    public const string InStoreApiServiceName = "SyratorInStoreApiService";
    public const int InStoreApiServiceStatusCheckIntervalInMinutes = 5;

    private readonly IMqttClientService _mqttClientService;
    private readonly INetCoreRuntimeInstallerService _runtimeInstallerService;
    private readonly IServiceController _serviceController;
    private readonly ILogger<InStoreApiMonitoringService> _logger;

    private IInStoreFeatureFlagsService _featureFlagsService;
    private IPosWindowsClient _posClient;
    private InStoreApiOptions _options;
    private System.Timers.Timer _timer;

    /// <summary>
    /// Holds the last applied flag value; it starts false, so the first true value from the flag
    /// starts the service.
    /// </summary>
    private bool _enableInStoreApi;
    public bool EnableInStoreApi
    {
        get => _enableInStoreApi;
        set
        {
            lock (_lock)
            {
                // Start or stop runs only on an actual change. The new value is stored even when
                // that attempt failed, because both helpers log and swallow their exceptions; the
                // periodic check then tries again.
                if (_enableInStoreApi != value)
                {
                    if (value) { StartInStoreApiService(); }
                    else { StopInStoreApiService(); }
                    _enableInStoreApi = value;
                }
            }
        }
    }
    private readonly object _lock = new();

    public InStoreApiMonitoringService(
        INetCoreRuntimeInstallerService runtimeInstallerService,
        IServiceController serviceController,
        IMqttClientService mqttClientService,
        ILogger<InStoreApiMonitoringService> logger)
    {
        _runtimeInstallerService = runtimeInstallerService ?? throw new ArgumentNullException(nameof(INetCoreRuntimeInstallerService));
        _serviceController = serviceController ?? throw new ArgumentNullException(nameof(IServiceController));
        _mqttClientService = mqttClientService ?? throw new ArgumentNullException(nameof(IMqttClientService));
        _logger = logger ?? throw new ArgumentNullException(nameof(ILogger));
    }

    ~InStoreApiMonitoringService()
    {
        if (_posClient != null && _serviceController.IsServiceInstalled(InStoreApiServiceName) && _posClient.IsMaster)
        {
            _featureFlagsService.FeatureFlagsUpdated -= FeatureFlagsUpdatedHandler;
        }
    }

    /// <summary>
    /// The timer is null when Initialize returned early, hence the null-conditional.
    /// </summary>
    public void Dispose()
    {
        _timer?.Dispose();
    }

    public void Initialize(IInStoreFeatureFlagsService featureFlagService, IPosWindowsClient posClient)
    {
        // The flag is set false here, so start and stop also drive the Windows service.
        _options = new InStoreApiOptions
        {
            DisableApiServiceMonitoring = false
        };
        _featureFlagsService = featureFlagService ?? throw new ArgumentNullException(nameof(IInStoreFeatureFlagsService));
        _posClient = posClient ?? throw new ArgumentNullException(nameof(IPosWindowsClient));

        // On a register without the installed service, or on a non-master register, no handler or
        // timer is set up, so EnableInStoreApi changes only if it is set directly.
        if (!_serviceController.IsServiceInstalled(InStoreApiServiceName))
        {
            _logger.LogInformation("{InStoreApiServiceName} is not installed. In-Store Api monitoring service will not initialize.", InStoreApiServiceName);
            return;
        }

        if (!_posClient.IsMaster)
        {
            _logger.LogInformation("In-Store Api monitoring service will not initialize on non-Primary Register");
            return;
        }

        _logger.LogInformation("Initializing In-Store Api monitoring service");
        // Detaching before attaching means a repeated Initialize call leaves one subscription, not
        // two.
        _featureFlagsService.FeatureFlagsUpdated -= FeatureFlagsUpdatedHandler;
        _featureFlagsService.FeatureFlagsUpdated += FeatureFlagsUpdatedHandler;

        // Five minutes gives 300000 ms. With AutoReset false the timer fires once, and
        // CheckServiceStatus restarts it after each check, so checks never pile up.
        _timer = new System.Timers.Timer(TimeSpan.FromMinutes(InStoreApiServiceStatusCheckIntervalInMinutes).TotalMilliseconds)
        {
            AutoReset = false
        };
        _timer.Elapsed += new ElapsedEventHandler(CheckServiceStatus);
        _timer.Start();
    }

    public void FeatureFlagsUpdatedHandler(object sender, EventArgs e)
    {
        EnableInStoreApi = _featureFlagsService.GetValue(EnableInStoreApiFeatureFlagName);
    }

    private void StartInStoreApiService()
    {
        try
        {
            _runtimeInstallerService.InstallNetCoreRuntime();

            if (!_options.DisableApiServiceMonitoring)
            {
                _serviceController.StartService(InStoreApiServiceName);
            }

            _mqttClientService.StartAsync();
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Error starting {InStoreApiServiceName}: {e.Message}", InStoreApiServiceName, e.Message);
        }
    }

    private void StopInStoreApiService()
    {
        try
        {
            _logger.LogInformation("Attempting to stop {InStoreApiServiceName}", InStoreApiServiceName);
            _mqttClientService.StopAsync();

            if (!_options.DisableApiServiceMonitoring)
            {
                _serviceController.StopService(InStoreApiServiceName);
            }
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Error stopping {InStoreApiServiceName}: {e.Message}", InStoreApiServiceName, e.Message);
        }
    }

    private void CheckServiceStatus(object sender, ElapsedEventArgs e)
    {
        lock (_lock)
        {
            _timer.Stop();

            // Action is taken only on a mismatch: flag on with the service stopped starts it, flag
            // off with it running stops it, and otherwise nothing changes.
            if (EnableInStoreApi && !_serviceController.IsServiceRunning(InStoreApiServiceName))
            {
                StartInStoreApiService();
            }
            else if (!EnableInStoreApi && _serviceController.IsServiceRunning(InStoreApiServiceName))
            {
                StopInStoreApiService();
            }

            // Starting again begins a fresh five-minute interval, measured from the end of this
            // check.
            _timer.Start();
        }
    }
}
