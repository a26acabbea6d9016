// Stand-in for the OWIN self-host (Microsoft.Owin.Hosting, not served): WebApp.Start listens on the
// StartOptions URL with HttpListener and hands each request to what the startup put on IAppBuilder.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public class StartOptions
    {
        public StartOptions(string url)
        {
            Urls.Add(url);
        }

        public IList<string> Urls { get; } = new List<string>();
    }

    public static class WebApp
    {
        public static IDisposable Start(StartOptions options, Action<IAppBuilder> startup)
        {
            var app = new AppBuilder();
            startup(app);
            var listener = new HttpListener();
            foreach (var url in options.Urls)
            {
                listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            }
            listener.Start();
            Task.Run(() => Listen(listener, app));
            var host = new Host(listener);
            // As the process ends its listener stops too: a connection left waiting in it would
            // otherwise hold up Mono's shutdown.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => host.Dispose();
            return host;
        }

        private static async Task Listen(HttpListener listener, AppBuilder app)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException e)
                {
                    Logging.HostTrace.Source.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, e.Message);
                    continue;
                }
                _ = Task.Run(() => app.Handle(context));
            }
        }

        private sealed class Host : IDisposable
        {
            private readonly HttpListener _listener;

            public Host(HttpListener listener)
            {
                _listener = listener;
            }

            /// <summary>
            /// Stops listening and closes the open connections. It may run from a finalizer as the
            /// process ends, when the connections' streams are already gone: their closing then
            /// throws, which must not end the process, so it is reported and passed over.
            /// </summary>
            public void Dispose()
            {
                Quietly(() =>
                {
                    if (_listener.IsListening)
                    {
                        _listener.Stop();
                    }
                });
                Quietly(_listener.Close);
            }

            private static void Quietly(Action close)
            {
                try
                {
                    close();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException || e is System.IO.IOException || e is System.Net.Sockets.SocketException)
                {
                    Logging.HostTrace.Source.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, "The host's connections closed: " + e.Message);
                }
            }
        }
    }
}

namespace Microsoft.Owin.Logging
{
    /// <summary>Where the host reports the requests it could not serve.</summary>
    public static class HostTrace
    {
        public static readonly System.Diagnostics.TraceSource Source = new System.Diagnostics.TraceSource("Microsoft.Owin.Hosting");
    }
}
