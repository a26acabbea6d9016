/*
 * Wraps an already built T instead of binding it, and applies the same lazy log, validate and
 * post-process steps as the configuration-driven provider. Nothing runs until the first
 * GetConfiguration, and after that the same instance is returned each time.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Extensions.Configuration
{
    public class ImplicitValidatingConfigurationProvider<T> :
      IValidatingConfigurationProvider<T>
    {
        readonly Lazy<T> _configuration;

        public ImplicitValidatingConfigurationProvider(T configuration,
                                                       ILoggerFactory loggerFactory, 
                                                       Action<T, ILogger> postLoadAction = null)
        {
            // Rejects a null instance up front, since validation later calls GetType on it.
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (loggerFactory == null)
            {
                throw new ArgumentNullException(nameof(loggerFactory));
            }

            if (postLoadAction == null)
            {
                postLoadAction = (T config, ILogger logger) =>
                {
                    return;
                };
            }

            _configuration = new Lazy<T>(() =>
            {
                var logger = loggerFactory.CreateLogger<IValidatingConfigurationProvider<T>>();
                logger.LogInformation(string.Format("Using supplied configuration for {0}", typeof(T)));
                logger.LogInformation(configuration.ValidateIfExists() ? string.Format("Configuration {0} validated successfully", typeof(T).FullName) : string.Format("No Validate method exists on configuration entity {0}", typeof(T).FullName));

                // The action receives the caller's own instance, so any changes it makes are
                // visible to whoever else holds that object.
                postLoadAction(configuration, logger);
                return configuration;
            });
        }

        public T GetConfiguration()
        {
            return _configuration.Value;
        }
    }
}
