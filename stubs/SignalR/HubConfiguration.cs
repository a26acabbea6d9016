// Stand-in for the ASP.NET SignalR 2 server (Microsoft.AspNet.SignalR, not served): the hub
// settings, the global resolver hubs are made with, and MapSignalR, which serves the hubs.
using System;
using System.Collections.Concurrent;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    public class HubConfiguration
    {
        /// <summary>Hub method errors are sent to the caller with their message.</summary>
        public bool EnableDetailedErrors { get; set; }

        public bool EnableJSONP { get; set; }
    }

    public class DependencyResolver
    {
        private readonly ConcurrentDictionary<Type, Func<object>> _factories = new ConcurrentDictionary<Type, Func<object>>();

        public void Register(Type serviceType, Func<object> activator)
        {
            _factories[serviceType] = activator;
        }

        internal object Resolve(Type serviceType) => _factories.TryGetValue(serviceType, out var activator) ? activator() : Activator.CreateInstance(serviceType);
    }

    public class HostConfigurationManager
    {
        public TimeSpan ConnectionTimeout { get; set; } = TimeSpan.FromSeconds(110);

        public TimeSpan DisconnectTimeout { get; set; } = TimeSpan.FromSeconds(30);
    }

    public static class GlobalHost
    {
        public static DependencyResolver DependencyResolver { get; } = new DependencyResolver();

        public static HostConfigurationManager Configuration { get; } = new HostConfigurationManager();
    }
}

namespace Microsoft.AspNet.SignalR.Tracing
{
    /// <summary>Where the hub dispatcher reports failed connections and hub method errors.</summary>
    public static class HubTrace
    {
        public static readonly System.Diagnostics.TraceSource Source = new System.Diagnostics.TraceSource("SignalR.Hubs");
    }
}

namespace Owin
{
    public static class OwinExtensions
    {
        /// <summary>Serves every hub class of the loaded assemblies under /signalr.</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder builder, HubConfiguration configuration)
        {
            return builder.Use(new HubDispatcher(configuration).Handle);
        }
    }
}
