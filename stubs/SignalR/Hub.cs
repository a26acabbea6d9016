// Stand-in for the ASP.NET SignalR 2 server (Microsoft.AspNet.SignalR, not served): hubs, the
// caller's context, groups and typed client proxies, served by HubDispatcher (MapSignalR).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }

    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);
        Task Remove(string connectionId, string groupName);
    }

    public abstract class Hub : IHub
    {
        public HubCallerContext Context { get; set; }

        public IGroupManager Groups { get; set; }

        public virtual Task OnConnected() => Task.FromResult(0);

        public virtual Task OnReconnected() => Task.FromResult(0);

        public virtual Task OnDisconnected(bool stopCalled) => Task.FromResult(0);

        internal virtual void SetClients(HubDispatcher dispatcher, string hubName)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A hub whose clients are called through the methods of T.</summary>
    public abstract class Hub<T> : Hub where T : class
    {
        public IHubCallerConnectionContext<T> Clients { get; set; }

        internal override void SetClients(HubDispatcher dispatcher, string hubName)
        {
            Clients = new HubCallerConnectionContext<T>(dispatcher, hubName);
        }
    }

    /// <summary>
    /// Checks each hub method call; a method or hub that carries it is run only when
    /// AuthorizeHubMethodInvocation returns true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class AuthorizeAttribute : Attribute
    {
        /// <summary>
        /// Always true in this stub, so a hub or method carrying the attribute runs for every
        /// caller; in SignalR 2 the base attribute refuses a caller whose user is not authenticated
        /// or is outside its Users or Roles.
        /// </summary>
        public virtual bool AuthorizeHubMethodInvocation(IHubIncomingInvokerContext hubIncomingInvokerContext, bool appliesToMethod) => true;
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHub : IDisposable
    {
        HubCallerContext Context { get; set; }
        IGroupManager Groups { get; set; }
        Task OnConnected();
        Task OnReconnected();
        Task OnDisconnected(bool stopCalled);
    }

    /// <summary>
    /// Only Group and Client are offered here; SignalR's interface also has All, Caller, Others and
    /// further client selectors.
    /// </summary>
    public interface IHubCallerConnectionContext<T>
    {
        T Group(string groupName);
        T Client(string connectionId);
    }

    public interface IHubIncomingInvokerContext
    {
        IHub Hub { get; }
        IList<object> Args { get; }
    }

    internal sealed class HubCallerConnectionContext<T> : IHubCallerConnectionContext<T>
    {
        private readonly HubDispatcher _dispatcher;
        private readonly string _hubName;

        public HubCallerConnectionContext(HubDispatcher dispatcher, string hubName)
        {
            _dispatcher = dispatcher;
            _hubName = hubName;
        }

        public T Group(string groupName) => (T)new ClientProxy(typeof(T), _dispatcher, _hubName, c => c.Groups.ContainsKey(groupName)).GetTransparentProxy();

        public T Client(string connectionId) => (T)new ClientProxy(typeof(T), _dispatcher, _hubName, c => c.Id == connectionId).GetTransparentProxy();
    }
}
