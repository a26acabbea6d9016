/*
 * Binding helpers: one binds a named section or, failing that, the root, and the other loads,
 * validates and post-processes T at once through a throwaway provider.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Extensions.Configuration
{
    public static partial class ConfigurationExtensions
    {
        public static T Get<T>(this IConfiguration configuration, string sectionName)
        {
            var section = configuration.GetSection(sectionName);
            if (section.Exists())
            {
                return section.Get<T>();
            }
            // With no section of that name, root-level keys are bound instead, so flat
            // configuration still maps onto T.
            return configuration.Get<T>();
        }

        public static T GetConfiguration<T>(this IConfiguration configuration, ILoggerFactory loggerFactory, string overriddenSectionName = null, Action<T, ILogger> postLoadAction = null) 
        {
            var configurationDrivenValidatingConfiguration = new ConfigurationDrivenValidatingConfigurationProvider<T>(configuration, loggerFactory, overriddenSectionName, postLoadAction);
            return configurationDrivenValidatingConfiguration.GetConfiguration();
        }
    }
}
