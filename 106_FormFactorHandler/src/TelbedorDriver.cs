using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using log4net;
using UtilityManager;
using static UtilityManager.AesdkConstant;

namespace FormFactorHandler
{
    /// <summary>
    /// Accepts till connections on PORT_NO. Each connection carries one request and one reply,
    /// because SendCallback closes the socket after sending.
    /// </summary>
    public class TelbedorDriver
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private int clientCount = 0;
        private readonly ArrayList workerSocketList = ArrayList.Synchronized(new ArrayList());
        private readonly ManualResetEvent allDone = new ManualResetEvent(false);

        Socket listener;
        public void StopListeningAesdkPort()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StopListeningAesdkPort function");
                // Shutdown and Close each swallow their own failure, so Close still runs when
                // Shutdown throws on the listening socket.
                try
                {
                    listener.Shutdown(SocketShutdown.Both);
                    Log.Info(AesdkMethod.GetThreadID() + "Socket shutdown successfully");
                }
                catch { }
                try
                {
                    listener.Close();
                    Log.Info(AesdkMethod.GetThreadID() + "Socket closed successfully");
                }
                catch { }
                Log.Info(AesdkMethod.GetThreadID() + "End of StopListeningAesdkPort function");
            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error In StopListeningAesdkPort function: " + ex.Message);
            }
        }

        public void StartListeningAesdkPort()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID()+"In StartListeningAesdkPort "+ AesdkConfig.PORT_NO);
                IPHostEntry ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());
                IPAddress ipAddress = ipHostInfo.AddressList[0];
                IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, AesdkConfig.PORT_NO);

                listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(localEndPoint);
                listener.Listen(100);
                Log.Info(AesdkMethod.GetThreadID()+"Listening started on Aesdk port: "+ AesdkConfig.PORT_NO);
                while (true)
                {
                    // Only one accept is outstanding at a time. The loop blocks until
                    // AcceptCallback signals, and it ends when a closed listener makes BeginAccept
                    // throw.
                    allDone.Reset();
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
                    allDone.WaitOne();
                }
            }
            catch (Exception ex)
            {
                // Closing the listener during shutdown produces the disposed-object error. It is
                // filtered out so a normal stop is not logged as an error.
                if(!ex.Message.Contains("Cannot access a disposed object."))
                    Log.Error(AesdkMethod.GetThreadID() + "Error in StartListeningAesdkPort: " + ex.Message);
            }
        }

        public void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                // Signalled first, so the accept loop posts the next accept even if this
                // connection fails below.
                allDone.Set();
                Socket listener = (Socket)ar.AsyncState;

                Socket handler = listener.EndAccept(ar);

                string remoteEP = handler.RemoteEndPoint.ToString();
                Log.Info(AesdkMethod.GetThreadID() + "POS Connected:" + remoteEP);
                StateObject state = new StateObject();
                state.WorkSocket = handler;

                Interlocked.Increment(ref clientCount);
                handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReadCallback), state);
            }
            catch (ObjectDisposedException) {   //Handling unhandle exception while aesdk close - normal scenario no other impact
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID()+"Error in AcceptCallback: "+ex.Message);
            }
      
        }
        private class StateObject
        {
            /// <summary>
            /// Every connection allocates a buffer of this many bytes. The same number caps
            /// unterminated request text in ReadCallback.
            /// </summary>
            public const int BufferSize = 1402400;
            public Socket WorkSocket = null;
            public byte[] Buffer = new byte[BufferSize];
            public StringBuilder Sb = new StringBuilder();
        }
        public void ReadCallback(IAsyncResult ar)
        {
            try
            {
                String content = string.Empty;

                StateObject state = (StateObject)ar.AsyncState;
                Socket handler = state.WorkSocket;

                int bytesRead = handler.EndReceive(ar);
                bool state1 = handler.Poll(1, SelectMode.SelectRead);
                int available = handler.Available;
                // Zero bytes means the till closed its side. Nothing is re-armed, so reading on
                // this connection stops.
                if (bytesRead > 0)
                {
                    state.Sb.Append(Encoding.UTF8.GetString(state.Buffer, 0, bytesRead));
                    content = state.Sb.ToString();

                    // The log id is the count of connections accepted so far, not a fixed id for
                    // this connection.
                    UtilityManager.AesdkVariable.ThreadId = clientCount;
                    int ThreadId = UtilityManager.AesdkVariable.ThreadId;


                    // The probe is matched anywhere in the accumulated text, before completeness.
                    // It is answered at once, and the send then closes the connection.
                    if (content.Contains("<<CheckConnection>>"))
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Data Received: " + content);
                        Send(handler, "<<CheckConnectionAlive>>");

                        return;
                    }

                    if (IsCompleteRequest(content.Trim()))
                    {
                        if (state.Sb.Length > 0)
                        {
                            // Cleared before processing. No further receive is posted, since this
                            // connection ends after the reply.
                            state.Sb.Clear();
  

                            var sendData = AesdkFactory.ProcessAesdkApi(content, ThreadId);
                            if (!string.IsNullOrEmpty(sendData))
                            {
                                Send(handler, sendData);
                                Log.Info(AesdkMethod.GetThreadID(ThreadId) + "<< Sent response to POS: " + ServiceManager.LoggerManager.Logger.Mask_Log(sendData));
                            }
                        }
                    }
                    else
                    {
                        Log.Debug(AesdkMethod.GetThreadID() + "End tag is not received in POS request or check ISJSON flag in config file: " + ServiceManager.LoggerManager.Logger.Mask_Log(content));
                        // The limit is BufferSize characters of accumulated text without an end
                        // tag. Past it, the connection is dropped rather than waiting for more.
                        if (state.Sb.Length > StateObject.BufferSize)
                        {
                            Log.Error(AesdkMethod.GetThreadID() + "POS request exceeds maximum size of " + StateObject.BufferSize + " without end tag. Closing connection.");
                            state.Sb.Clear();
                            try
                            {
                                handler.Shutdown(SocketShutdown.Both);
                            }
                            catch { }
                            handler.Close();
                            return;
                        }
                        // Re-arms the receive on the same buffer. The partial text stays in Sb
                        // until an end tag arrives.
                        handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReadCallback), state);
                        return;
                    }

                }
            }
            catch (SocketException socketEx)
            {
                // These are Winsock codes: 10035 WSAEWOULDBLOCK, 10054 WSAECONNRESET, 10060
                // WSAETIMEDOUT. All of them are only logged.
                if (socketEx.NativeErrorCode.Equals(10035))
                    Log.Error(AesdkMethod.GetThreadID() + "Still Connected, but the Send would block");
                else if (socketEx.NativeErrorCode.Equals(10054))
                    Log.Error(AesdkMethod.GetThreadID() + "Disconnected before receiving response: error code {0}!" + socketEx.NativeErrorCode);
                else if (socketEx.NativeErrorCode.Equals(10060))
                    Log.Error(AesdkMethod.GetThreadID() + "Disconnected: error code {0}!" + socketEx.NativeErrorCode);
                else
                    Log.Error(AesdkMethod.GetThreadID() + "Disconnected: error code {0}!" + socketEx.NativeErrorCode);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in ReadCallback: " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Closes the same listener as StopListeningAesdkPort, which also ends the accept loop.
        /// </summary>
        public void StopTcpIpCommunicator()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StopListeningBeltetraPort function");
                try
                {
                    listener.Shutdown(SocketShutdown.Both);
                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Socket shutdown successfully");
                }
                catch { }
                try
                {
                    listener.Close();
                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Socket closed successfully");
                }
                catch { }
                try
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Clear Socket Information.");
                }
                catch { }
                Log.Info(AesdkMethod.GetThreadID() + "End of StopTcpIpCommunicator function");
            }
            catch (Exception ex)
            {
                Log.Error("Error In StopTcpIpCommunicator function: " + ex.Message);
            }
        }

        /// <summary>
        /// In XML mode, a request is complete once it contains the closing tag of any known name,
        /// for example "&lt;/GetStatusRequest&gt;". In JSON mode, the name must appear anywhere and
        /// the text must start with '{' and end with '}'. Brace nesting is not checked.
        /// </summary>
        public bool IsCompleteRequest(string strRequest)
        {
            string endTag = string.Empty;
            foreach (string strRequestTag in AesdkConstant.HT_API_REQUEST_NAMES)
            {
                if (!AesdkConfig.IS_JSON)
                    endTag = "</" + strRequestTag.Trim() + ">";
                else
                    endTag = strRequestTag;

                if (strRequest.Contains(endTag))
                {
                    if (AesdkConfig.IS_JSON)
                    {
                        if (strRequest.StartsWith("{") && strRequest.EndsWith("}"))
                        {
                            Log.Info(AesdkMethod.GetThreadID() + ">>Received request from POS: " + ApiHelper.PrintApiLog(ServiceManager.LoggerManager.Logger.Mask_Log(strRequest)));
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + ">> Received request from POS: " + ApiHelper.PrintApiLog(ServiceManager.LoggerManager.Logger.Mask_Log(strRequest)));
                        return true;
                    }
                }
            }

            return false;
        }
        private void Send(Socket handler, String data)
        {
            byte[] byteData = Encoding.UTF8.GetBytes(data);
            handler.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(SendCallback), handler);
        }

        /// <summary>
        /// Closing after every completed send is what makes each connection single-use.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {

            try
            {
                Socket handler = (Socket)ar.AsyncState;
                int bytesSent = handler.EndSend(ar);
                handler.Shutdown(SocketShutdown.Both);
                handler.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Log.Error("Error in SendCallback: " + ex.Message);
            }
        }


    }
}
