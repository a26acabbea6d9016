/*
 * Wraps an ILogger<T> so that each Log call first asks a provider for a property dictionary and,
 * when it is non-empty, logs inside a scope built from it. Enablement checks and explicit scopes
 * pass straight through to the inner logger.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

namespace Syrator.Extensions.Logging
{
    // This is currently a temporary stopgap until Microsoft releases their next round of 
    // logging extensions for Microsoft.Extensions. See the following for more details:
    // https://github.com/dotnet/extensions/issues/597
    // https://github.com/aspnet/Announcements/issues/203

    public class ScopeInjectingLogger<T> : ILogger<T>
    {
        private readonly ILogger<T> _innerLogger;

        /// <summary>
        /// Called once per Log call with that call's level, event, state and exception, so the
        /// scope can differ from event to event.
        /// </summary>
        private readonly Func<LogLevel, EventId, object, Exception, IDictionary<string, object>> _scopeProvider;

        public ScopeInjectingLogger(
            ILogger<T> innerLogger,
            Func<LogLevel, EventId, object, Exception, IDictionary<string, object>> scopeProvider)
        {
            _innerLogger = innerLogger ?? throw new ArgumentNullException(nameof(innerLogger));
            _scopeProvider = scopeProvider ?? throw new ArgumentNullException(nameof(scopeProvider));
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return _innerLogger.BeginScope(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return _innerLogger.IsEnabled(logLevel);
        }

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception exception,
            Func<TState, Exception, string> formatter)
        {
            IDictionary<string, object> scope = _scopeProvider(logLevel, eventId, state, exception);

            // An empty dictionary skips opening a scope; a null one throws here, so providers must
            // return a dictionary.
            if (scope.Count == 0)
            {
                _innerLogger.Log(logLevel, eventId, state, exception, formatter);

                return;
            }

            // The scope is disposed right after the single call, so it applies to this event only.
            using (_innerLogger.BeginScope(scope))
            {
                _innerLogger.Log(logLevel, eventId, state, exception, formatter);
            }
        }
    }
}
