/*
 * Attaches keyed values to an exception's Data dictionary and returns the same exception typed as
 * T, so calls can be chained or thrown inline; the correlation and location helpers supply the
 * shared key names.
 */
using System;

namespace Syrator.Core
{
    public static class ExceptionExtensions
    {
        public static T AddCorrelationIdData<T>(this T exception, string correlationId) where T : Exception
        {
            return exception.AddData(CommonProperties.CorrelationId, correlationId);
        }

        public static T AddData<T>(this T exception, string key, object value) where T : Exception
        {
            // Serializable values such as a Guid are stored as they are; other values are stored
            // as their ToString text, and a null value stores null. The indexer overwrites an
            // existing key instead of throwing.
            if (value?.GetType()?.IsSerializable ?? false)
                exception.Data[key] = value;
            else
                exception.Data[key] = value?.ToString();

            return exception;
        }

        public static T AddLocationIdData<T>(this T exception, Guid locationId) where T : Exception
        {
            return exception.AddData(CommonProperties.LocationId, locationId);
        }
    }
}
