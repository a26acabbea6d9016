/*
 * Builds AWS client options and log uploader options from one maintenance configuration that is
 * cached in the instance. Both public methods call GetServiceConfigurationAsync. That method loads
 * the cached copy from the repository when its AWS section is missing. It asks the ISFS client for
 * a new copy when the expiration is unknown or within _tokenTimeToLiveMinutes of now. A fetched
 * copy is upserted to the repository and sets the renewal threshold to half its remaining
 * lifetime. Expired credentials or errors yield null, so callers use defaults such as the local
 * default profile or anonymous credentials in us-west-2.
 */
namespace Syrator.Maintenance.WindowsService.Configurations
{
    using Amazon;
    using Amazon.Extensions.NETCore.Setup;
    using Amazon.Runtime;
    using Amazon.Runtime.CredentialManagement;
    using InStoreFrontendServiceClient;
    using Interfaces;
    using Microsoft.Extensions.Logging;
    using Persistence;
    using SecurityToken;
    using System;
    using System.Net;
    using System.Threading.Tasks;
    using FileUploaderOptions = InStore.Logging.FileUploader.FileUploaderOptions;

    /// <summary>
    /// Has the responsibility of checking for appropriate information in the database.
    /// If not found there, initial service parameters delivered by ISFS client are stored in the database.
    /// When returning the service configuration, token timeToLive is verified, renewal is requested if it is below the thresholds.
    /// </summary>
    public class ServiceConfigurationProvider : IServiceConfigurationProvider
    {
        /// <summary>
        /// Profile name looked up in the local credential profile store when no service
        /// configuration is available.
        /// </summary>
        private const string DefaultAwsProfile = @"default";
        private const string DefaultAwsRegion = @"us-west-2";
        /// <summary>
        /// Initial renewal threshold in minutes (1080 = 18 hours), used until a fetch that carries
        /// an expiration replaces it with half of the remaining lifetime.
        /// </summary>
        private const int DefaultTokenTimeToLive = 1080;

        /// <summary>
        /// Caps retries after an "unknown error" from ISFS; the counter resets only on success, so
        /// after two retries later calls get a single attempt until a fetch succeeds.
        /// </summary>
        private const int MaxISFSRetries = 2;

        private readonly IAppConfig _appConfig;
        private readonly IConfigurationRepository _configurationRepository;
        private readonly IInStoreFrontEndServiceClientProvider _inStoreFrontEndServiceClientProvider;
        private readonly ILogger<ServiceConfigurationProvider> _logger;
        private readonly ISecurityTokenProviderProvider _securityTokenProviderProvider;

        /// <summary>
        /// Cached configuration shared by both public methods; null until loaded, and reset to null
        /// when its credentials have expired.
        /// </summary>
        private MaintenanceServiceConfiguration _serviceConfiguration;
        /// <summary>
        /// Minutes of remaining credential lifetime at or below which a new configuration is
        /// requested.
        /// </summary>
        private double _tokenTimeToLiveMinutes;
        private int _isfsRetries;


        public ServiceConfigurationProvider(IInStoreFrontEndServiceClientProvider inStoreFrontEndServiceClientProvider,
                                            IConfigurationRepository configurationRepository,
                                            IAppConfig appConfig,
                                            ISecurityTokenProviderProvider securityTokenProviderProvider,
                                            ILogger<ServiceConfigurationProvider> logger)
        {
            _inStoreFrontEndServiceClientProvider = inStoreFrontEndServiceClientProvider ??
                                                    throw new ArgumentNullException(nameof(inStoreFrontEndServiceClientProvider));

            _configurationRepository = configurationRepository ??
                                       throw new ArgumentNullException(nameof(configurationRepository));

            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));

            _securityTokenProviderProvider = securityTokenProviderProvider ??
                                             throw new ArgumentNullException(nameof(securityTokenProviderProvider));

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Starts with the default threshold so the first expiration check has a value before
            // any ISFS fetch.
            _tokenTimeToLiveMinutes = DefaultTokenTimeToLive;
        }

        /// <summary>
        /// Gets AWS options.
        /// </summary>
        /// <param name="configureProxyInfo">Whether to configure proxy info.</param>
        /// <returns>The AWS options.</returns>
        public async Task<AWSOptions> GetAwsOptionsAsync(bool configureProxyInfo = true)
        {
            var awsOptions = new AWSOptions();
            // Null both when no configuration exists or credentials expired and when
            // GetServiceConfigurationAsync caught an exception.
            var setupConfiguration = (await GetServiceConfigurationAsync())?.AwsClientConfiguration;

            if (setupConfiguration == null)
            {
                // Prefers the default profile when the local credential store has one; otherwise
                // the clients run unsigned with anonymous credentials.
                if (new CredentialProfileStoreChain().TryGetAWSCredentials(DefaultAwsProfile, out _))
                {
                    awsOptions.Profile = DefaultAwsProfile;
                }
                else
                {
                    awsOptions.Credentials = new AnonymousAWSCredentials();
                }

                awsOptions.Region = RegionEndpoint.GetBySystemName(DefaultAwsRegion);

                _logger.LogInformation("AWSOptions not configured. Using default settings.");

                return awsOptions;
            }

            // The region comes from its configured system name, e.g. "us-west-2" maps to the
            // matching RegionEndpoint.
            awsOptions.Region = RegionEndpoint.GetBySystemName(setupConfiguration.RegionEndpoint);
            // Temporary credentials need the access key, secret key and session token together.
            awsOptions.Credentials = new SessionAWSCredentials(setupConfiguration.AccessKey,
                                                               setupConfiguration.SecretKey,
                                                               setupConfiguration.SessionToken);

            // A proxy is set only when the configuration has one, terminal information exists and
            // the caller asked for it.
            if (setupConfiguration.ProxyConfiguration != null && _appConfig.TerminalInformation != null && configureProxyInfo)
            {
                // A missing provider is only logged; the proxy is still configured, with an empty
                // password.
                var securityTokenProvider = _securityTokenProviderProvider.Get(true);
                if (securityTokenProvider == null)
                {
                    _logger.LogError("Unable to retrieve SecurityTokenProvider");
                }

                awsOptions.DefaultClientConfig.ProxyHost = setupConfiguration.ProxyConfiguration.Host;
                awsOptions.DefaultClientConfig.ProxyPort = setupConfiguration.ProxyConfiguration.Port;

                // The proxy user name is the terminal's location GUID and the password is the
                // security token string, which .Result waits for synchronously.
                awsOptions.DefaultClientConfig.ProxyCredentials = new NetworkCredential(
                    _appConfig.TerminalInformation.LocationGuid.ToString(),
                    securityTokenProvider == null ? "" : securityTokenProvider.GetSecurityTokenStringAsync().Result);
            }

            return awsOptions;
        }

        /// <summary>
        /// Gets file uploader configuration options.
        /// </summary>
        /// <returns>The file uploader options.</returns>
        public async Task<FileUploaderOptions> GetFileUploaderOptionsAsync()
        {
            var options = new FileUploaderOptions();

            // The intervals always come from the app config, even when no service configuration is
            // available.
            options.FileUploadingIntervalSeconds = _appConfig.LogFileUploadingIntervalSeconds;
            options.FolderMonitoringIntervalSeconds = _appConfig.LogFolderMonitoringIntervalSeconds;

            var serviceConfiguration = await GetServiceConfigurationAsync();
            // Without a configuration the bucket name stays at the FileUploaderOptions default.
            if (serviceConfiguration != null)
            {
                options.S3BucketName = serviceConfiguration.LoggingS3BucketName;
            }

            return options;
        }

        /// <summary>
        /// Returns the cached configuration, first loading it from the repository and renewing it
        /// from ISFS as needed, or null when credentials have expired or an error occurs.
        /// </summary>
        private async Task<MaintenanceServiceConfiguration> GetServiceConfigurationAsync()
        {
            try
            {
                _logger.LogInformation("Retrieving service configuration.");

                //reads configuration from local storage and stores it in the _serviceConfiguration
                if (_serviceConfiguration?.AwsClientConfiguration == null)
                {
                    // The repository is read only while the cache lacks an AWS section, and its
                    // result may itself be null, which then forces an ISFS request.
                    _serviceConfiguration = await _configurationRepository.GetMaintenanceServiceConfigurationAsync();
                    _logger.LogInformation("Service configuration retrieved from local storage.");
                }

                // Renewal is requested when the expiration is unknown or close: with 600 minutes
                // left and the default threshold of 1080, 600 <= 1080 triggers a request; after a
                // fetch with 120 minutes left the threshold becomes 60.
                if (_serviceConfiguration?.AwsClientConfiguration?.ExpirationTime == null || (_serviceConfiguration.AwsClientConfiguration.ExpirationTime.Value
                                                                                               .Subtract(DateTimeOffset.UtcNow)
                                                                                               .TotalMinutes <=
                                                                                               _tokenTimeToLiveMinutes))
                {
                    _logger.LogInformation("Tokens TTL is less than 50%. Requesting new tokens.");

                    var serviceConfigurationFromISFS = await GetServiceConfigurationFromISFSAsync();

                    //keeping the existing settings unless a new configuration was returned
                    if (serviceConfigurationFromISFS != null)
                    {
                        // A failed fetch returns null, which leaves the cached configuration in
                        // place so it can still be used until it expires.
                        _serviceConfiguration = serviceConfigurationFromISFS;
                    }
                }

                //verify if the _serviceConfiguration AWS not expired and if it is then set to null
                if (_serviceConfiguration?.AwsClientConfiguration?.ExpirationTime != null && _serviceConfiguration.AwsClientConfiguration.ExpirationTime < DateTimeOffset.UtcNow)
                {
                    _logger.LogInformation("Unable to request new tokens and existing tokens have expired.");
                    // Clearing the cache makes callers fall back to defaults and makes the next
                    // call reload from the repository.
                    _serviceConfiguration = null;
                }

                return _serviceConfiguration;
            }
            catch (Exception e)
            {
                // Any exception, including one from the repository, yields null without changing
                // the cache in this block.
                _logger.LogError(e, "Error retrieving service configuration.");
                return null;
            }
        }

        /// <summary>
        /// Fetches the configuration from ISFS and persists it, recursing with useInitialSettings
        /// false on retryable errors; null means no new configuration was obtained.
        /// </summary>
        private async Task<MaintenanceServiceConfiguration> GetServiceConfigurationFromISFSAsync(bool useInitialSettings = true)
        {
            try
            {
                _logger.LogInformation($"ISFS initial setting flag set to: {useInitialSettings}");

                //Create a new ISFS client with default settings
                var inStoreFrontEndServiceClient = _inStoreFrontEndServiceClientProvider.Get(useInitialSettings);
                // A missing client returns null without touching the retry counter.
                if (inStoreFrontEndServiceClient == null)
                {
                    return null;
                }

                //Calling ISFSClient to get maintenance configuration
                var serviceConfigurationFromISFS = inStoreFrontEndServiceClient.GetMaintenanceServiceConfiguration();

                //persisting retrieved configuration information
                await _configurationRepository.UpsertMaintenanceServiceConfigurationAsync(serviceConfigurationFromISFS);

                //determining TTL for tokens (50% from the one provided). Default value set in _tokenTimeToLiveMinutes.
                if (serviceConfigurationFromISFS.AwsClientConfiguration.ExpirationTime.HasValue)
                {
                    // The threshold is half the remaining minutes at fetch time, e.g. an
                    // expiration 12 hours away gives 360 minutes. A null result or a missing AWS
                    // section throws here, after the upsert, and ends in the general catch.
                    _tokenTimeToLiveMinutes = serviceConfigurationFromISFS.AwsClientConfiguration.ExpirationTime.Value
                                                                          .Subtract(DateTimeOffset.UtcNow).TotalMinutes * .5;
                }

                // Success clears the retry counter, so a later "unknown error" can be retried
                // again.
                _logger.LogInformation("Service configuration retrieved from ISFS");

                //reset counter if success
                _isfsRetries = 0;
                return serviceConfigurationFromISFS;
            }
            catch (global::InStoreFrontendService.Client.InStoreFrontendServiceException e)
            {
                _logger.LogError(e, "Error retrieving service configuration from ISFS of type InStoreFrontEndServiceException.");

                // The message is matched case-insensitively. With the counter at 0 then 1, two
                // retries run and a third failure returns null, so at most three attempts are made
                // in a row.
                if (e.Message.ToLowerInvariant().Contains("unknown error") && _isfsRetries < MaxISFSRetries)
                {
                    _logger.LogInformation("Retrying ISFS service configuration with new instance.");
                    _isfsRetries++;
                    //retry with a new client instance that does not use the initial settings
                    return await GetServiceConfigurationFromISFSAsync(false);
                }

                // Other ISFS errors return null without a retry.
                return null;
            }
            catch (Exception e)
            {
                // Errors that are not ISFS exceptions are never retried.
                _logger.LogError(e, "Error retrieving service configuration from ISFS.");
                return null;
            }
        }
    }
}
