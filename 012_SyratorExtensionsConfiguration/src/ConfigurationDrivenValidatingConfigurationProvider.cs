/*
 * Binds a configuration section to T on the first request, then logs, validates and post-processes
 * the result once. The constructor only checks its arguments and captures them in a Lazy factory.
 * GetConfiguration runs that factory, which binds through the section-or-root Get extension, falls
 * back to a new T when binding yields null, runs ValidateIfExists and then the post-load action,
 * and caches the outcome.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Extensions.Configuration
{
    public class ConfigurationDrivenValidatingConfigurationProvider<T> :
        IValidatingConfigurationProvider<T>
    {
        /// <summary>
        /// Default Lazy thread safety runs the factory once, and an exception thrown inside it is
        /// cached and rethrown on every later GetConfiguration call.
        /// </summary>
        readonly Lazy<T> _configuration;

        public ConfigurationDrivenValidatingConfigurationProvider(IConfiguration configuration,
                              ILoggerFactory loggerFactory,
                              string overriddenSectionName = null,
                              Action<T, ILogger> postLoadAction = null)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (loggerFactory == null)
            {
                throw new ArgumentNullException(nameof(loggerFactory));
            }

            // A no-op default lets the factory call the action without a null check.
            if (postLoadAction == null)
            {
                postLoadAction = (T config, ILogger logger) =>
                {
                    return;
                };
            }

            // An empty override counts as absent, so for T named AppSettings with override "" the
            // section is "AppSettings".
            var sectionName = string.IsNullOrEmpty(overriddenSectionName) ? typeof(T).Name : overriddenSectionName;
            _configuration = new Lazy<T>(() =>
            {
                ILogger<IValidatingConfigurationProvider<T>> logger = loggerFactory.CreateLogger<IValidatingConfigurationProvider<T>>();
                T result = default(T);
                try
                {
                    result = configuration.Get<T>(sectionName); // Uses a slightly modified version of IConfigurationSection.Get<T>() that allows the root level of the IConfiguration to be used if the requested section doesn't exist
                }
                catch (Exception e)
                {
                    logger.LogError(e, string.Format("Error binding to configuration for type {0}.", typeof(T).FullName));
                    // Binding failures are logged with the type name and rewrapped so callers see
                    // a ConfigurationException.
                    throw new ConfigurationException("Error binding to configuration.", e);
                }
                if (result == null)
                {
                    logger.LogInformation(string.Format("Cannot find configuration section '{0}', creating default instance", sectionName));
                    // T must have a parameterless constructor here, otherwise this call throws.
                    result = Activator.CreateInstance<T>();
                }
                else
                {
                    logger.LogInformation(string.Format("Successfully loaded configuration section '{0}'", sectionName));
                }

                // Validation runs before the post-load action, so the action only sees an instance
                // whose Validate, if any, did not throw.
                logger.LogInformation(result.ValidateIfExists() ? string.Format("Configuration {0} validated successfully", typeof(T).FullName) : string.Format("No Validate method exists on configuration entity {0}", typeof(T).FullName));
                postLoadAction(result, logger);
                return result;
            });
        }

        public T GetConfiguration()
        {
            return _configuration.Value;
        }
    }
}
