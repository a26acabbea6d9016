/*
 * Attaches context values to an exception's Data dictionary and returns the same exception, still
 * typed as its own class, so the calls can be chained inside a throw expression.
 */
using System;

namespace InStoreFrontendService.Client
{
    public static class ExceptionExtensions
    {
        public static T AddCorrelationIdData<T>(this T exception, string correlationId)
            where T : Exception
        {
            return exception.AddData(CommonProperties.CorrelationId, correlationId);
        }

        public static T AddData<T>(this T exception, string key, object value)
            where T : Exception
        {
            // A null value fails the type pattern and is stored as null. A duplicate key
            // overwrites the earlier value.
            if (value?.GetType() is {IsSerializable: true})
            {
                exception.Data[key] = value;
            }
            else
            {
                // Convert the value to a string to make the value serializable.
                exception.Data[key] = value?.ToString();
            }

            return exception;
        }

        public static T AddLocationIdData<T>(this T exception, Guid locationId)
            where T : Exception
        {
            return exception.AddData(CommonProperties.LocationId, locationId);
        }
    }
}
