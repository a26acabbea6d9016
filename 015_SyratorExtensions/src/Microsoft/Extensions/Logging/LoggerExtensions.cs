using System;
using System.Collections.Generic;

using Syrator.Extensions.Logging;

namespace Microsoft.Extensions.Logging
{
    // This is currently a temporary stopgap until Microsoft releases their next round of 
    // logging extensions for Microsoft.Extensions. See the following for more details:
    // https://github.com/dotnet/extensions/issues/597
    // https://github.com/aspnet/Announcements/issues/203

    public static class LoggerExtensions
    {
        /// <summary>
        /// Shorthand that passes the dictionary as the scope state, so structured-logging providers
        /// can read each key as a property.
        /// </summary>
        public static IDisposable BeginScope(
            this ILogger logger,
            IDictionary<string, object> scope)
        {
            return logger.BeginScope<IDictionary<string, object>>(scope);
        }

        /// <summary>
        /// Injects a log scope into the logging scope before logging occurs.
        /// </summary>
        /// <param name="logger">Base logger.</param>
        /// <param name="scope">Scope to inject.</param>
        /// <typeparam name="T">Type of the logger.</typeparam>
        /// <returns>A new <see cref="ScopeInjectingLogger{T}"/> with a common scope added to all logging calls.</returns>
        public static ILogger<T> ToScopedLogger<T>(
            this ILogger<T> logger,
            IDictionary<string, object> scope)
        {
            // Checked here so a null scope fails at setup instead of on the first log call.
            if (scope == null)
            {
                throw new ArgumentNullException(nameof(scope));
            }

            // The same dictionary instance is returned for every entry, so changes made to it
            // later show up in later entries.
            ILogger<T> newLogger = new ScopeInjectingLogger<T>(logger, (
                (level, eventId, state, exception) => scope));

            return newLogger;
        }

        /// <summary>
        /// Injects a log scope into the logging scope before logging occurs.
        /// </summary>
        /// <param name="logger">Base logger.</param>
        /// <param name="getScope">Function for generating scope upon each log request.</param>
        /// <typeparam name="T">Type of the logger.</typeparam>
        /// <returns>A new <see cref="ScopeInjectingLogger{T}"/> with a common scope added to all logging calls.</returns>
        public static ILogger<T> ToScopedLogger<T>(
            this ILogger<T> logger,
            Func<IDictionary<string, object>> getScope)
        {
            // Checked here so a null delegate fails at setup instead of on the first log call.
            if (getScope == null)
            {
                throw new ArgumentNullException(nameof(getScope));
            }

            // The delegate is called once per log call, so its values are read at the moment of
            // logging.
            ILogger<T> newLogger = new ScopeInjectingLogger<T>(logger, (
                (level, eventId, state, exception) => getScope()));

            return newLogger;
        }

        /// <summary>
        /// Injects a log scope into the logging scope before logging occurs.
        /// </summary>
        /// <param name="logger">Base logger.</param>
        /// <param name="getScope">Function for generating scope upon each log request.</param>
        /// <typeparam name="T">Type of the logger.</typeparam>
        /// <returns>A new <see cref="ScopeInjectingLogger{T}"/> with a common scope added to all logging calls.</returns>
        public static ILogger<T> ToScopedLogger<T>(
            this ILogger<T> logger,
            Func<LogLevel, EventId, object, Exception, IDictionary<string, object>> getScope)
        {
            // Checked here so a null delegate fails at setup instead of on the first log call.
            if (getScope == null)
            {
                throw new ArgumentNullException(nameof(getScope));
            }

            // The delegate gets the level, event id, state and exception, so the scope can differ
            // from entry to entry.
            ILogger<T> newLogger = new ScopeInjectingLogger<T>(logger, getScope);

            return newLogger;
        }
    }
}
