using System;
using Microsoft.Extensions.Logging;
using System.Threading;

namespace Syrator.Foundation.Hosting
{
    public static class Host
    {
        // ~~~~ these numbers are choosen arbitrarily and might not be their ideal values for every circumstance ~~~~
        const int ClientsPerIOThread = 50;
        const int ClientsPerWorkerThread = 10;
        
        private static IHostCallback _callback;
        private static ILogger _logger;
        private static ILoggerFactory _loggerFactory;
        private static HostSettings _settings;

        internal static ILoggerFactory LoggerFactory => _loggerFactory;
        internal static HostSettings Settings => _settings;

        public static void AllowConnections(bool allow)
        {
            if (allow)
            {
                _logger.LogInformation("Waiting for connections");
            }
            else
            {
                _logger.LogInformation("Disallowing connections");
            }
            EndPointManager.AllowConnections(allow);
        }

        public static void DisconnectAllClients()
        {
            _logger.LogDebug("Disconnecting clients");
            ClientManager.Terminate();
        }

        public static void Initialize(ILoggerFactory loggerFactory, HostSettings hostSettings, IHostCallback callback)
        {
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger(typeof(Host));
            _settings = hostSettings;
            _callback = callback;
            // Any startup failure shuts down what has already started, then rethrows so the caller
            // sees the failure.
            try
            {
                MessageRouter.Initialize(loggerFactory);

                _logger.LogInformation("Loading services");
                ServiceManager.Initialize(hostSettings.Surrogates, hostSettings.Services, loggerFactory);

                _logger.LogInformation("Loading endpoints");
                EndPointManager.Initialize(_settings.EndPoints, loggerFactory);

                // Clients are configured last, after endpoints exist; no connections come in until
                // AllowConnections(true).
                ClientManager.Initialize(_settings.Client, loggerFactory);

                _logger.LogInformation("Running");
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, "Failed initializing");
                Terminate();
                throw;
            }
        }

        // .Net and Windows has a maximum number of worker threads and copmletion port threads.
        // These are reported as minimum threads because they are rusable in the ThreadPool and
        //  the number of active threads will rise and fall per system activity. Its beyond the 
        //  scope of this class to fully explain.
        public static void InitializePerformance(int maxClients, int minWorkerThreads, int minIOThreads, ILogger log = null)
        {
            int origMinWorkerThreads;
            int origMinIOThreads;
            ThreadPool.GetMinThreads(out origMinWorkerThreads, out origMinIOThreads);

            // even if the client is passing in some values, we need to make sure the math works with
            //  the number of clients they say they need to support
            if (maxClients > 0)
            {
                minIOThreads = Math.Max(minIOThreads, (int)Math.Ceiling((maxClients * 1.0d) / ClientsPerIOThread));
                minWorkerThreads = Math.Max(minWorkerThreads, (int)Math.Ceiling((maxClients * 1.0d) / ClientsPerWorkerThread));
            }

            bool changed = false;

            // set worker threads to the larger of the current or calculated
            if (minWorkerThreads > origMinWorkerThreads)
            {
                origMinWorkerThreads = minWorkerThreads;
                changed = true;
            }

            // set comp port threads to the larger of the current or calculated
            if (minIOThreads > origMinIOThreads)
            {
                origMinIOThreads = minIOThreads;
                changed = true;
            }

            // adjust if needed
            if (changed)
            {
                ThreadPool.SetMinThreads(origMinWorkerThreads, origMinIOThreads);
            }

            if (log != null)
            {
                // Logged as a warning so the thread settings show even when logging is filtered
                // above information level.
                log.LogWarning($"ServiceHost started with MinThreadPool settings: {origMinWorkerThreads} min worker threads and {origMinIOThreads} min IO threads");
            }
        }

        public static void InitializePerformance(int maxClients, int minWorkerThreads, int minIOThreads, int maxWorkerThreads, int maxIOThreads, ILogger log = null)
        {
            // Minimums are set first so the max checks below compare against the raised minimums.
            InitializePerformance(maxClients, minWorkerThreads, minIOThreads, log);

            int currentMinWorkerThreads;
            int currentMinIOThreads;
            ThreadPool.GetMinThreads(out currentMinWorkerThreads, out currentMinIOThreads);

            int currentMaxWorkerThreads;
            int currentMaxIOThreads;
            ThreadPool.GetMaxThreads(out currentMaxWorkerThreads, out currentMaxIOThreads);

            var cpuCount = Environment.ProcessorCount;
            bool changed = false;

            // set the max worker threads to what was passed in, if the value sensible
            if (maxWorkerThreads >= cpuCount && maxWorkerThreads >= currentMinWorkerThreads && maxWorkerThreads <= currentMaxWorkerThreads)
            {
                currentMaxWorkerThreads = maxWorkerThreads;
                changed = true;
            }

            // set the max completion port to what was passed in, if the value sensible
            if (maxIOThreads >= cpuCount && maxIOThreads >= currentMinIOThreads && maxIOThreads <= currentMaxIOThreads)
            {
                currentMaxIOThreads = maxIOThreads;
                changed = true;
            }

            // update max threads if needed
            if (changed)
            {
                ThreadPool.SetMaxThreads(currentMaxWorkerThreads, currentMaxIOThreads);
            }

            if (log != null)
            {
                log.LogWarning($"ServiceHost started with MaxThreadPool settings: {currentMaxWorkerThreads} max worker threads and {currentMaxIOThreads} max IO threads");
            }
        }

        internal static void RaiseSettingsChanged()
        {
            _callback.OnSettingsChanged();
        }

        public static void Terminate()
        {
            _logger.LogInformation("Terminating");

            // New connections stop before clients are disconnected, so none arrive during
            // shutdown.
            if (EndPointManager.ConnectionsAllowed)
            {
                _logger.LogInformation("Disallowing connections");
                EndPointManager.AllowConnections(false);
            }

            _logger.LogInformation("Disconnecting clients");
            ClientManager.Terminate();

            _logger.LogInformation("Closing end points");
            // EndPoint termination comes after clients are gone; for IP endpoints it does nothing.
            EndPointManager.Terminate();

            _logger.LogInformation("Terminating services");
            ServiceManager.Terminate();

            _logger.LogInformation("Stopped");
        }
    }
}
