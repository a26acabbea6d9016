// Stand-in for the hosted bulk-texting service that the EzTexting SMS plug-in (070) posts to: a small
// HTTP server on loopback that takes the form post (user, pass, phonenumber, message), checks the
// account and the number, keeps each accepted message, and answers with the service's result code.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Stubs.EzTexting
{
    public sealed class EzTextingService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user;
        private readonly string _password;

        public EzTextingService(int port, string user, string password)
        {
            _user = user;
            _password = password;
            BaseAddress = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseAddress);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseAddress { get; }

        /// <summary>The messages accepted, as (phone number, text).</summary>
        public ConcurrentQueue<Tuple<string, string>> Sent { get; } = new ConcurrentQueue<Tuple<string, string>>();

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                string code;
                if (form["user"] != _user || form["pass"] != _password) code = "-1";
                else if (string.IsNullOrEmpty(form["message"])) code = "-7";
                else if (!IsPhoneNumber(form["phonenumber"])) code = "-106";
                else
                {
                    Sent.Enqueue(Tuple.Create(form["phonenumber"], form["message"]));
                    code = "1";
                }
                var bytes = Encoding.UTF8.GetBytes(code);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static bool IsPhoneNumber(string number)
        {
            if (string.IsNullOrEmpty(number) || number.Length != 10) return false;
            foreach (var c in number) if (!char.IsDigit(c)) return false;
            return true;
        }

        public void Dispose() => _listener.Close();
    }
}
