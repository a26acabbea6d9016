/*
 * Runs a blocking TCP accept loop on the configured port and serves each connection on its own
 * background thread. That thread reads until one whole XML or JSON request has arrived, routes it,
 * sends one reply and closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FormFactorManager;
using log4net;
using ServiceManager.UtilityManager;
using TransactionManager.TransactionHandler;

namespace TelbedorDriver
{
    /// <summary>
    /// The older engine's listener for POS requests: each POS connection sends one request,
    /// which is answered on the same connection (SDK registration, init and exit by the ADSDK
    /// handler, everything else by the form-factor manager).
    /// </summary>
    public class ClTelbedorDriver
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClTelbedorDriver));
        private readonly int port;
        private readonly ClFormFactorManager formFactorManager = new ClFormFactorManager();
        private readonly ClADSDKHandler adsdkHandler = new ClADSDKHandler();
        /// <summary>
        /// This flag is volatile so that StopListening, called on another thread, ends the accept
        /// loop.
        /// </summary>
        private volatile bool listening;
        public Socket m_mainSocket;

        public ClTelbedorDriver(string port)
        {
            // A port string that is not a number makes Convert.ToInt32 throw, so the object is
            // never created.
            this.port = Convert.ToInt32(port);
        }

        /// <summary>
        /// Blocks the calling thread until the socket is closed. The backlog holds up to 100
        /// pending connections.
        /// </summary>
        public void StartListening()
        {
            try
            {
                m_mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_mainSocket.Bind(new IPEndPoint(IPAddress.Any, port));
                m_mainSocket.Listen(100);
                listening = true;
                Log.Info(GlobalVar.gThreadNo(1) + "Listening for POS requests on port " + port);
                while (listening)
                {
                    // When StopListening closes the socket, Accept throws. Because listening is
                    // already false, the catch stays silent.
                    Socket client = m_mainSocket.Accept();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                if (listening)
                    Log.Error(GlobalVar.gThreadNo(1) + "[StartListening] Exception : " + ex.Message);
            }
        }

        public void StopListening()
        {
            listening = false;
            try { m_mainSocket?.Close(); } catch (SocketException) { }
        }

        private void Serve(Socket client)
        {
            using (client)
            {
                try
                {
                    var request = new StringBuilder();
                    var buffer = new byte[65536];
                    while (!IsComplete(request.ToString()))
                    {
                        int read = client.Receive(buffer);
                        // A zero-byte read means the peer closed before the request was whole, so
                        // the connection is dropped without a reply.
                        if (read == 0)
                            return;
                        request.Append(Encoding.UTF8.GetString(buffer, 0, read));
                    }
                    string response = Process(request.ToString().Trim());
                    // A null result is sent as an empty reply.
                    client.Send(Encoding.UTF8.GetBytes(response ?? string.Empty));
                }
                catch (Exception ex)
                {
                    Log.Error(GlobalVar.gThreadNo(1) + "[Serve] Exception : " + ex.Message);
                }
            }
        }

        private string Process(string request)
        {
            // Random.Next excludes its upper bound, so the id ranges from 1 to 9998.
            int id = new Random().Next(1, 9999);
            string upper = request.ToUpper();
            // The closing tag is matched after ToUpper, so the check ignores case. Any request
            // without one of these three tags goes to the form-factor manager.
            if (upper.Contains("</AESDKREGISTRATIONREQUEST>") || upper.Contains("</INITADSDKREQUEST>") || upper.Contains("</EXITADSDKREQUEST>"))
                return adsdkHandler.ProcessADSDKRequest(request, id);
            return formFactorManager.ProcessRequest(request, id);
        }

        /// <summary>
        /// An XML request is whole at its closing root tag, a JSON one when its braces close.
        /// </summary>
        private static bool IsComplete(string request)
        {
            request = request.Trim();
            if (request.StartsWith("{"))
                return request.EndsWith("}") && request.Split('{').Length == request.Split('}').Length;
            int end = request.IndexOf('>');
            if (!request.StartsWith("<") || end < 0)
                return false;
            // The root name is the text after '<' up to the first space or '>', so "<Req
            // id=\"1\">...</Req>" is complete once it ends with "</Req>".
            string root = request.Substring(1, end - 1).Split(' ')[0];
            return request.EndsWith("</" + root + ">");
        }
    }
}
