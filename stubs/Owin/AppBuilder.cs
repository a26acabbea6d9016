// Stand-in for OWIN's IAppBuilder (Owin, not served): the handlers a startup registers, tried in
// order for each HttpListener request; a request that none takes gets 404.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>Adds a handler that answers a request and returns true, or returns false to pass it on.</summary>
        IAppBuilder Use(Func<HttpListenerContext, Task<bool>> handler);
    }

    internal sealed class AppBuilder : IAppBuilder
    {
        private readonly List<Func<HttpListenerContext, Task<bool>>> _handlers = new List<Func<HttpListenerContext, Task<bool>>>();

        public IAppBuilder Use(Func<HttpListenerContext, Task<bool>> handler)
        {
            _handlers.Add(handler);
            return this;
        }

        public async Task Handle(HttpListenerContext context)
        {
            try
            {
                foreach (var handler in _handlers)
                {
                    if (await handler(context).ConfigureAwait(false))
                    {
                        return;
                    }
                }
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
            catch (Exception e)
            {
                Microsoft.Owin.Logging.HostTrace.Source.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, e.ToString());
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }
    }
}
