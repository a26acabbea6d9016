/*
 * All handlers are resolved from the service provider on every Notify, and the synchronous ones
 * run before the asynchronous ones. Notify blocks until the last handler has finished.
 */
using System;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Hands an event to every registered IHandle&lt;T&gt; and IHandleAsync&lt;T&gt;, one after the
    /// other; a handler that throws is logged and does not keep the event from the others.
    /// </summary>
    internal class Notifier<T> : INotifier<T> where T : class
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<Notifier<T>> _logger;

        public Notifier(IServiceProvider serviceProvider, ILogger<Notifier<T>> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        public void Notify(T eventArgs)
        {
            // Handlers are looked up anew on each call, so each event reaches whatever
            // registrations exist at that time.
            foreach (var handler in _serviceProvider.GetServices<IHandle<T>>())
            {
                try
                {
                    handler.Handle(eventArgs);
                }
                catch (Exception e)
                {
                    // The handler's type is logged so a failure can be traced to one handler, and
                    // the loop goes on to the rest.
                    _logger.LogError(e, $"{handler.GetType().Name} failed to handle {typeof(T).Name}.");
                }
            }

            foreach (var handler in _serviceProvider.GetServices<IHandleAsync<T>>())
            {
                try
                {
                    // Blocking on each task makes async handlers run one at a time. GetResult
                    // rethrows the handler's own exception rather than an AggregateException, so
                    // the catch logs it directly.
                    handler.HandleAsync(eventArgs).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"{handler.GetType().Name} failed to handle {typeof(T).Name}.");
                }
            }
        }
    }
}
