/*
 * Invokes a public method named Validate on an object when its runtime type has one, and reports
 * whether it existed.
 */
using System.Reflection;

namespace Syrator.Extensions.Configuration
{
    internal static class ValidationExtensions
    {
        internal static bool ValidateIfExists(this object value)
        {
            var validateMethod = value.GetType().GetMethod("Validate");
            if (validateMethod == null)
            {
                return false;
            }
            try
            {
                validateMethod.Invoke(value, new object[] { });
            }
            catch (TargetInvocationException tie)
            {
                // Reflection wraps whatever Validate throws. A ConfigurationException is unwrapped
                // so callers see it directly, and anything else propagates still wrapped.
                if (tie.InnerException != null && tie.InnerException.GetType() == typeof(ConfigurationException))
                {
                    throw tie.InnerException;
                }
                else
                {
                    throw;
                }
            }
            return true;
        }
    }
}
