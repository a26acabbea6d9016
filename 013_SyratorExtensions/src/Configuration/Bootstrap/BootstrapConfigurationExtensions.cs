/*
 * Converts resource names between short and environment-qualified forms by adding or removing
 * EnvironmentPrefix plus a hyphen.
 */
using System;

namespace Syrator.Extensions.Configuration.Bootstrap
{
    public static class BootstrapConfigurationExtensions
    {
        public static string GetQualifiedResourceName(this BootstrapConfiguration bootstrapConfiguration, string resourceName)
        {
            if (resourceName.StartsWith($"{bootstrapConfiguration.EnvironmentPrefix}-"))
            {
                return resourceName;
            }

            // With prefix "dev", "orders" becomes "dev-orders", while "dev-orders" is returned
            // unchanged above, so the prefix is never doubled.
            return $"{bootstrapConfiguration.EnvironmentPrefix}-{resourceName}";
        }

        public static string GetShortResourceName(this BootstrapConfiguration bootstrapConfiguration, string resourceName)
        {
            if (!resourceName.StartsWith($"{bootstrapConfiguration.EnvironmentPrefix}-"))
            {
                return resourceName;
            }

            // This strips one prefix, so "dev-orders" gives "orders".
            return resourceName.Substring($"{bootstrapConfiguration.EnvironmentPrefix}-".Length);
        }
    }
}
