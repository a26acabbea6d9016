/*
 * Runs a TCP listener that receives XML requests, turns each into a typed request object by its
 * root element, and passes it to a request processor; it also forwards tip-adjust and void calls
 * to an SDK resolved from the service provider. Initialize starts the listener only when that SDK
 * was resolved. A background thread then loops, posting asynchronous accepts gated by the shared
 * AllDone event. Each accepted connection gets its own state object: bytes accumulate until the
 * text parses as XML, ProcessRequest builds the reply, and the socket is closed after that one
 * response is sent.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Structures;
using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Policies;
using Syrator.Hardware.PaymentDevice.BraraVo.Resources;
using Syrator.Services;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using Payment.Common.Structures.PaymentDevice;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [UsedImplicitly]
    public class BraraVoPaymentDeviceListener : PaymentDeviceListener, IBraraVoPaymentDeviceListener
    {
        /// <summary>
        /// Also serves as the started flag: StartListener returns early once it is set, so at most
        /// one listening socket and loop thread are created per instance.
        /// </summary>
        private Thread _listenerSocketThread;
        private Socket _listeningSocket;
        private readonly ILogger<BraraVoPaymentDeviceListener> _logger;
        private readonly IBraraVoExternalSDK _braraVoExternalSdk;
        private readonly IRequestProcessor _requestProcessor;
        /// <summary>
        /// Passed along with every deserialized request to the request processor.
        /// </summary>
        private readonly string _terminalId;
        private BraraVoValidationHelper _validationHelper;

        private static Pos.Windows.ClientInterface ClientInterface => Pos.Windows.PosWindowsClient.ClientInterface;

        public BraraVoPaymentDeviceListener([NotNull] ILoggerFactory loggerFactory, IPAddress ipAddress, int port, string terminalId)
            : base(loggerFactory, ipAddress, port)
        {
            // LoggerFactory is the base class's copy of the factory; if it is null the constructor
            // throws before any other field is set.
            _logger = LoggerFactory?.CreateLogger<BraraVoPaymentDeviceListener>() ?? throw new ArgumentNullException(nameof(loggerFactory));
            _requestProcessor = new RequestProcessor(LoggerFactory);
            // Initialize checks this for null and reports Failed rather than starting the socket;
            // AdjustTip and Void reach their catch blocks instead.
            _braraVoExternalSdk = Services.ServiceProvider.Instance.ResolveInstance<IBraraVoExternalSDK>(false);
            _terminalId = terminalId;
            _validationHelper = new BraraVoValidationHelper();
        }

        #region Socket Code

        private void AcceptCallback(IAsyncResult ar)
        {
            // signal to accept another connection
            AllDone.Set();
            var handler = ((Socket)ar.AsyncState).EndAccept(ar); // pass the state from the BeginAccept
            var state = new StateObject { Worker = handler }; // create the state object for the receive callback below

            // The same state object travels through every ReadCallback for this connection, so
            // partial reads accumulate in one StringBuilder.
            handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReadCallback, state); // receive a message -> ReadCallback is fired upon message receive
        }

        public BraraVoTransResponse AdjustTip(BraraVoAdjustTipRequest request)
        {
            try
            {
                // Calling through a null SDK throws NullReferenceException, which the catch turns
                // into the same error response as any SDK failure.
                return _braraVoExternalSdk.ProcessRequest<BraraVoAdjustTipRequest, BraraVoTransResponse>(request);
            }
            catch (Exception ex)
            {
                _logger.LogError("PaymentDeviceListener communication error, BraraVo not initialized. _braraVoExternalSdk", ex.Message);
                return _validationHelper.GenerateTransactionErrorResponse(Messages.CommunicationErrorOnBraraVo);
            }
        }

        private Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces.IBaseListenerRequest DeserializeRequest(XDocument xml)
        {
            if (xml?.Root == null)
            {
                _logger.LogError("xml document was null");
                return null;
            }
            // Only the root's local name is compared, so a namespace on the root does not affect
            // dispatch; matching is exact and case-sensitive, e.g. root LoginRequest yields a
            // LoginRequest, while loginRequest falls to default and returns null.
            switch (xml.Root.Name.LocalName)
            {
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.CheckConfirmationRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.CheckConfirmationRequest>(xml);
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.GetConfigRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.GetConfigRequest>(xml);
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.LoginRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.LoginRequest>(xml);
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.GetCheckDetailRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.GetCheckDetailRequest>(xml);
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.PaymentConfirmationRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.PaymentConfirmationRequest>(xml);
                case nameof(Syrator.TableService.Dto.PayAtTable.BraraVo.Request.CloseCheckRequest):
                    return FromXml<Syrator.TableService.Dto.PayAtTable.BraraVo.Request.CloseCheckRequest>(xml);
                default:
                    return null;
            }
        }

        public PaymentDeviceListenerResult Initialize()
        {
            try
            {
                if (_braraVoExternalSdk != null)
                {
                    // Bind failures surface as SocketException, caught below; a repeat call after
                    // success returns Success again without rebinding, because StartListener
                    // returns early.
                    StartListener();
                    var properties = new Dictionary<string, object>
                    {
                        {"IPAddress", IpEndpoint.ToString()}
                    };

                    return new PaymentDeviceListenerResult(PaymentDeviceListenerResultCode.Success, properties, null);
                }

                _logger.LogError("PaymentDeviceListener communication error, _braraVoExternalSdk is", _braraVoExternalSdk);
                return new PaymentDeviceListenerResult(PaymentDeviceListenerResultCode.Failed, null, new Exception(Messages.CommunicationErrorOnBraraVo));
            }
            catch (SocketException ex)
            {
                _logger.LogError(ex, "PaymentDeviceListener communication error. " + ex.Message);
                return new PaymentDeviceListenerResult(PaymentDeviceListenerResultCode.Failed, null, ex);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "PaymentDeviceListener unhandled error. " + ex.Message);
                return new PaymentDeviceListenerResult(PaymentDeviceListenerResultCode.Failed, null, ex);
            }
        }

        private void ListenerSocketThreadFunction(object state)
        {
            try
            {
                while (true)
                {
                    // Resetting before BeginAccept matters: if it came after, an accept completing
                    // at once could Set the event before the Reset, and WaitOne would then block
                    // with no accept pending.
                    AllDone.Reset(); // set the event to nonsignaled state
                    _logger.LogDebug("Waiting for BraraVoListener connection...");
                    _listeningSocket.BeginAccept(AcceptCallback, _listeningSocket); // accept a connection -> AcceptCallback is fired when a connection is received
                    AllDone.WaitOne(); // block the thread until a connection is received to the socket
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                throw;
            }
        }

        public string ProcessRequest(string requestString)
        {
            _logger.LogInformation("ProcessRequest:requestString received: \r\n\r\n" + requestString);

            if (string.IsNullOrWhiteSpace(requestString))
            {
                _logger.LogError("Empty requestString received");
                return Messages.InvalidRequestMessage;
            }

            try
            {
                var dataXDocument = ParseXml(requestString);

                if (dataXDocument == null)
                {
                    _logger.LogError("requestString could not be parsed into XML. String was: \r\n\r\n" + requestString);
                    return Messages.InvalidRequestMessage;
                }

                var request = DeserializeRequest(dataXDocument);

                if (request == null)
                {
                    _logger.LogError($"requestString did not yield a supported request type. Root was {dataXDocument.Root?.Name.LocalName}");
                    return Messages.InvalidRequestMessage;
                }

                // All three rejection paths above return the same InvalidRequestMessage, so the
                // client cannot tell empty, malformed and unsupported requests apart; only the log
                // distinguishes them.
                var response = _requestProcessor.ProcessRequest(request, _terminalId);
                _logger.LogInformation("ProcessRequest:response sent: \r\n\r\n" + response);
                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error during ProcessRequest execution.");
                // Exceptions are not rethrown; the client receives the text "Error: " followed by
                // the exception message as its response.
                return "Error: " + ex.Message;
            }
        }

        private void ReadCallback(IAsyncResult ar)
        {
            var state = (StateObject)ar.AsyncState;
            var handler = state.Worker;

            // Zero bytes means the client closed its sending side; if earlier chunks never parsed,
            // that accumulated text is dropped and the else branch replies "No data received".
            var bytesRead = handler.EndReceive(ar);
            if (bytesRead > 0)
            {
                state.Sb.Append(Encoding.UTF8.GetString(state.Buffer, 0, bytesRead));
                var content = state.Sb.ToString();
                // The whole accumulated text is reparsed after every chunk; for example, a
                // 60,000-byte request arriving as 25,000, 25,000 and 10,000 bytes fails to parse
                // twice and is processed on the third read, where ProcessRequest parses it once
                // more.
                if (ParseXml(content) == null)
                {
                    // the request's XML is not all in yet: read the rest into the same state
                    handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, 0, ReadCallback, state);
                    return;
                }
                var response = ProcessRequest(content);
                Send(handler, response);
            }
            else
            {
                Send(handler, "No data received");
            }
        }

        private void Send(Socket handler, string responseString)
        {
            try
            {
                var byteData = Encoding.UTF8.GetBytes(responseString);
                // Failures starting the send are only logged; SendCallback, which closes the
                // socket, runs only once BeginSend has started.
                handler.BeginSend(byteData, 0, byteData.Length, 0, SendCallback, handler);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Response failed to send.");
            }
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                var handler = (Socket)ar.AsyncState;
                int bytesSent = handler.EndSend(ar);
                _logger.LogDebug("Sent {0} bytes to client", bytesSent);
                // Closing after the first send makes each connection carry one request and one
                // response, so a client must reconnect for its next request.
                handler.Shutdown(SocketShutdown.Both);
                handler.Close();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
        }

        private class StateObject
        {
            /// <summary>
            /// Caps a single receive, not the request: larger requests arrive over several
            /// ReadCallback calls and are joined in Sb.
            /// </summary>
            public const int BufferSize = 25000;
            public readonly byte[] Buffer = new byte[BufferSize];
            public Socket Worker;
            public readonly StringBuilder Sb = new StringBuilder();
        }

        #endregion

        private void StartListener()
        {
            if (_listenerSocketThread != null)
            {
                return;
            }

            // InterNetwork makes this an IPv4-only socket, so the IpEndpoint supplied through the
            // base class must hold an IPv4 address.
            _listeningSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            _logger.LogInformation($"{nameof(BraraVoPaymentDeviceListener)} is binding to socket on {IpEndpoint}");
            _listeningSocket.Bind(IpEndpoint);
            // 150 is the backlog of pending connections the OS queues until the accept loop takes
            // them.
            _listeningSocket.Listen(150);

            // IsBackground is left at its default of false, so this loop thread keeps the process
            // alive while it runs.
            _listenerSocketThread = new Thread(ListenerSocketThreadFunction);
            _listenerSocketThread.Start();
        }

        public BraraVoTransResponse Void(BraraVoVoidRequest request)
        {
            try
            {
                // Same handling as AdjustTip: any failure, including an unresolved SDK, becomes
                // the CommunicationErrorOnBraraVo transaction error response.
                return _braraVoExternalSdk.ProcessRequest<BraraVoVoidRequest, BraraVoTransResponse>(request);
            }
            catch (Exception ex)
            {
                _logger.LogError("PaymentDeviceListener communication error, BraraVo not initialized. _braraVoExternalSdk", ex.Message);
                return _validationHelper.GenerateTransactionErrorResponse(Messages.CommunicationErrorOnBraraVo);
            }
        }
    }
}
