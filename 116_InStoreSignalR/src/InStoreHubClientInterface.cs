/*
 * Client side of the in-store SignalR hub. It builds a HubConnection and proxy for a URL, starts
 * the hosting Windows service and keeps trying to connect. Once connected, it calls hub methods by
 * name for group membership, broadcasts and request/reply. InitializeHubConnection must run before
 * ConnectToHubWithRetry, and the proxy calls need the Connected state. Connection callbacks become
 * ComHubEventArgs raised through ConnectionStatusChanged. Every outgoing parameter gets a fresh
 * salt and a hash of the connection id plus location id. Failed SendRequest replies are turned
 * back into thrown exceptions after their JSON type names are checked.
 */
using System;
using System.Linq;
using Microsoft.AspNet.SignalR.Client;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using InStore.SignalR.Exceptions;
using Microsoft.Extensions.Logging;
using Syrator.Foundation.Services;
using Syrator.Foundation;
using Pos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InStore.SignalR
{
    public class InStoreHubClientInterface : IInStoreHubClientInterface
    {
        /// <summary>
        /// Combined with the connection id in every token built by GenerateHubToken.
        /// </summary>
        private readonly string _locationId;
        private const string HubName = "InStoreHub";

        /// <summary>
        /// Group names sent as the request payload: Primary and Secondary go through JoinGroup and
        /// RemoveGroup, Orb through JoinOrbGroup.
        /// </summary>
        private const string PrimaryGroup = "Primary";
        private const string SecondaryGroup = "Secondary";
        private const string OrbGroup = "Orb";
        private readonly ILogger<InStoreHubClientInterface> _logger;
        private readonly ICommunicationHubWindowsServiceController _communicationHubWindowsServiceController;

        /// <summary>
        /// Last URL given to InitializeHubConnection, compared with the connection's own URL to
        /// decide whether to rebuild it.
        /// </summary>
        public string URL { get; private set; }

        public IHubProxy Proxy { get; private set; }
        public HubConnection HubConnection { get; private set; }
        /// <summary>
        /// True only between the end of a ConnectToHubWithRetry loop and DisconnectFromHub; while
        /// it is false, a closed connection is not retried.
        /// </summary>
        private bool _enableRetryConnectToHub;

        /// <summary>
        /// Owns the current retry loop; it is replaced on each ConnectToHubWithRetry and cancelled
        /// there or in DisconnectFromHub.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public event EventHandler<ComHubEventArgs> ConnectionStatusChanged;

        /// <summary>
        /// locationId is not checked here; it only feeds the hub token.
        /// </summary>
        public InStoreHubClientInterface(ILogger<InStoreHubClientInterface> logger, ICommunicationHubWindowsServiceController communicationHubWindowsServiceController, string locationId)
        {
            _locationId = locationId;
            _logger = logger;
            _communicationHubWindowsServiceController = communicationHubWindowsServiceController;
        }

        /// <summary>
        /// Tries to start the connection every 5 seconds until an attempt succeeds or the token is
        /// cancelled. Example: two failed attempts and then a success take about 10 seconds of
        /// delay plus the time of the three attempts.
        /// </summary>
        public async Task ConnectToHubWithRetry()
        {
            // InitializeHubConnection must be called first, or there is no connection to start.
            if (HubConnection == null)
            {
                throw new InvalidOperationException("HubConnection not initialized");
            }

            if (HubConnection.State == ConnectionState.Connected)
            {
                return;
            }

            // Cancelling the earlier token ends that loop at its next check, so two loops do not
            // keep starting the same connection.
            if (_cancellationTokenSource != null)
            {
                if (_cancellationTokenSource.Token.CanBeCanceled)
                {
                    _cancellationTokenSource.Cancel();
                }
            }
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            // The token only stops the loop between attempts; an attempt already awaiting Start,
            // or the 5 second delay, runs to its end.
            await Task.Run(async () =>
            {
                var _connectionSuccess = false;
                while (!token.IsCancellationRequested && !_connectionSuccess)
                {
                    _connectionSuccess = await InternalConnectToHub();

                    if (_connectionSuccess) break;
                    await Task.Delay(5000);
                }
            }, token);

            // Auto-reconnect from the Closed handler is armed only after the loop ends, so a
            // Closed event during these first attempts does not schedule an extra attempt.
            _enableRetryConnectToHub = true;
        }

        /// <summary>
        /// Returns false instead of throwing, so the retry loops decide when to try again; the
        /// failure is only logged at information level.
        /// </summary>
        private async Task<bool> InternalConnectToHub()
        {
            try
            {
                // Service problems are caught inside LoadWindowsService, so the connect attempt
                // goes ahead either way.
                LoadWindowsService();

                await HubConnection.Start();
            }
            catch (Exception ex)
            {
                _logger?.LogInformation(ex.Message, ex);
                return false;
            }

            return true;
        }

        private bool LoadWindowsService()
        {
            try
            {
                // With a debugger attached, the service controller is not touched and only
                // HubConnection.Start is tried.
                if (!Debugger.IsAttached)
                {
                    // An unloaded service is loaded before it is started. Only an exception counts
                    // as failure here; the bool results of LoadService and Start do not change the
                    // outcome.
                    if (_communicationHubWindowsServiceController.IsServiceLoaded)
                    {
                        _communicationHubWindowsServiceController.Start();
                    }
                    else
                    {
                        _communicationHubWindowsServiceController.LoadService();
                        _communicationHubWindowsServiceController.Start();
                    }
                }
            }
            catch(Exception ex)
            {
                _logger?.LogError(ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new connection only when none exists or the URL differs. Example: a first call
        /// with URL A builds a connection and proxy, a second call with A returns that same proxy,
        /// and a call with B builds new ones.
        /// </summary>
        public IHubProxy InitializeHubConnection(string hubUrl)
        {
            URL = hubUrl;

            if (HubConnection == null || HubConnection.Url != URL)
            {
                // The InStore HUB may be on a remote system.
                HubConnection = new HubConnection(URL)
                {
                    // Authenticate with windows authentication
                    Credentials = CredentialCache.DefaultCredentials,
                    TraceLevel = TraceLevels.All,
                    TraceWriter = System.Console.Out
                };

                // Each new connection gets these handlers, which turn SignalR callbacks into
                // ConnectionStatusChanged events.
                HubConnection.Received += HubConnection_Received;
                HubConnection.StateChanged += HubConnection_StateChanged;
                HubConnection.Reconnecting += HubConnection_Reconnecting;
                HubConnection.ConnectionSlow += HubConnection_ConnectionSlow;
                HubConnection.Reconnected += HubConnection_Reconnected;
                HubConnection.Closed += HubConnection_Closed;


                // The proxy belongs to this connection, so it is replaced together with it.
                Proxy = HubConnection.CreateHubProxy(HubName);
                
            }
           
            return Proxy;            
        }

        /// <summary>
        /// Retries once, 5 seconds after the close, and only while the retry flag is set; it does
        /// not loop as ConnectToHubWithRetry does. Subscribers get a Closed event before the wait.
        /// </summary>
        private async void HubConnection_Closed()
        {
            if (_enableRetryConnectToHub)
            {
                //Background task to retry to connect to hub
                await Task.Run(async () =>
                {
                    var message = "Connection closed. Waiting 5 seconds to retry.";
                    ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.Closed) { Message = message });
                    _logger?.LogInformation(message);

                    await Task.Delay(5000);
                    await InternalConnectToHub();
                });
            }
        }

        /// <summary>
        /// Clears the retry flag before stopping, so a Closed event raised by the stop does not
        /// start a reconnect. Returns false when there was no live connection or Stop threw, and
        /// true once Stop has been called.
        /// </summary>
        public bool DisconnectFromHub()
        {
            _enableRetryConnectToHub = false;

            if (_cancellationTokenSource != null)
            {
                // Ends any running retry loop at its next check.
                _cancellationTokenSource.Cancel();
            }

            if (HubConnection == null || HubConnection.State == ConnectionState.Disconnected)
            {                
                return false;
            }

            try
            {
                this.HubConnection.Stop();
            }
            catch(Exception e)
            {
                _logger?.LogError(e.Message, e);
                return false;
            }

            return true;
        }

        private void HubConnection_Reconnected()
        {
            ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.Reconnected));
        }

        private void HubConnection_ConnectionSlow()
        {
            ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.ConnectionSlow));
        }

        private void HubConnection_Reconnecting()
        {
            ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.Reconnecting));
        }

        /// <summary>
        /// Every state change is forwarded with its StateChange, holding the old and new state,
        /// whatever the new state is.
        /// </summary>
        private void HubConnection_StateChanged(StateChange stateChange)
        {
            switch (stateChange.NewState)
            {
                case ConnectionState.Connecting:
                    break;
                case ConnectionState.Connected:
                    break;
                case ConnectionState.Reconnecting:
                    break;
                case ConnectionState.Disconnected:
                    break;
            }
            ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.StateChanged) { StateChange = stateChange });
        }

        /// <summary>
        /// Raw message text from the transport, forwarded unparsed.
        /// </summary>
        private void HubConnection_Received(string receivedMessage)
        {
            ConnectionStatusChanged?.Invoke(this, new ComHubEventArgs(HubUpdateTypes.Received) { Message = receivedMessage });
        }

        /// <summary>
        /// The hub calls below check this first; Connecting and Reconnecting count as not
        /// connected.
        /// </summary>
        private bool IsConnectedToHub()
        {
            return HubConnection != null && HubConnection.State == ConnectionState.Connected;
        }

        /// <summary>
        /// When not connected, returns false without calling the hub. A failed invocation is logged
        /// and rethrown, so the caller gets either true or an exception.
        /// </summary>
        public async Task<bool> JoinOrbGroup()
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                var request = new HubRequestData(OrbGroup);
                await Proxy.Invoke("JoinOrbGroup", AttachHubToken(request));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as JoinOrbGroup, but through the hub's JoinGroup method with the Primary
        /// group name.
        /// </summary>
        public async Task<bool> JoinPrimaryGroup()
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                var request = new HubRequestData(PrimaryGroup);
                await Proxy.Invoke("JoinGroup", AttachHubToken(request));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Same as JoinPrimaryGroup with the Secondary group name.
        /// </summary>
        public async Task<bool> JoinSecondaryGroup()
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                var request = new HubRequestData(SecondaryGroup);
                await Proxy.Invoke("JoinGroup", AttachHubToken(request));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Unlike the join methods, a failed call is logged and reported as false rather than
        /// thrown.
        /// </summary>
        public async Task<bool> RemoveFromPrimaryGroup()
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                var request = new HubRequestData(PrimaryGroup);
                await Proxy.Invoke("RemoveGroup", AttachHubToken(request));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                return false;
            }
            return true;
        }

        public async Task<bool> RemoveFromSecondaryGroup()
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                var request = new HubRequestData(SecondaryGroup);
                await Proxy.Invoke("RemoveGroup", AttachHubToken(request));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the hub's reply when Success is set. A failed reply carries JSON error text that
        /// is type-checked and deserialized with type names, then thrown as the exception it
        /// describes. Anything else becomes UnexpectedException.
        /// </summary>
        public async Task<HubReplyData> SendRequest(HubRequestData request)
        {
            HubReplyData reply = new HubReplyData();

            // Not being connected is an exception here, not false as in the group and broadcast
            // methods.
            if (!IsConnectedToHub())
            {
                throw new NotConnectedToHubException();
            }

            try
            {
                // ConfigureAwait(false) lets the rest of the method continue without returning to
                // the caller's synchronization context.
                reply = await Proxy.Invoke<HubReplyData>("SendRequest", AttachHubToken(request)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any failure of the call is wrapped, with the original kept as the inner
                // exception.
                throw new HubProxyInvokeException("Error invoking SendRequest", e);
            }

            if (!reply.Success)
            {
                // TypeNameHandling.All lets the $type names in the text choose which types are
                // created, which is why HasExpectedErrorTypes checks them first.
                var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
                object datObj = null;

                try
                {
                    // Parsing first lets the $type values be inspected before any object is built.
                    // A parse error or a disallowed type ends in
                    // HubReplyErrorDeserializeException.
                    var errorToken = JToken.Parse(reply.Error);
                    if (!HasExpectedErrorTypes(errorToken))
                    {
                        throw new JsonSerializationException("Unexpected type in reply.Error");
                    }
                    datObj = JsonConvert.DeserializeObject(reply.Error, settings);
                }
                catch (Exception e)
                {
                    throw new HubReplyErrorDeserializeException("Error Deserializing reply.Error", e);
                }

                // An ExceptionContainer is unwrapped, so callers receive the exception it holds
                // rather than the container.
                var exceptionContainer = datObj as ExceptionContainer;

                if (exceptionContainer != null)
                {
                    throw exceptionContainer.Exception;
                }

                // A HubRequestTimeoutException arrives as itself and is thrown directly.
                var timeoutException = datObj as HubRequestTimeoutException;

                if( timeoutException != null)
                {
                    throw timeoutException;
                }

                throw new UnexpectedException();   
            }

            return reply;
        }

        /// <summary>
        /// Answers a request from OnSendRequest, matched by requestId. The invoke task is not
        /// awaited, so this returns before the hub has the reply.
        /// </summary>
        public void SendClientResponse(Guid requestId, HubReplyData reply)
        {
            Proxy.Invoke("SendClientResponse", requestId, AttachHubToken(reply));
        }

        /// <summary>
        /// Returns false when not connected; a failed call is logged and rethrown.
        /// </summary>
        public async Task<bool> Broadcast(HubReplyData reply)
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                await Proxy.Invoke("Broadcast", AttachHubToken(reply));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message);
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Same as Broadcast, but through the hub's BroadcastToOrb method.
        /// </summary>
        public async Task<bool> BroadcastToOrb(HubReplyData reply)
        {
            try
            {
                if (!IsConnectedToHub())
                {
                    return false;
                }
                await Proxy.Invoke("BroadcastToOrb", AttachHubToken(reply));
            }
            catch (Exception ex)
            {
                 _logger?.LogError(ex.Message);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Checks every $type property at any depth and accepts only exception types,
        /// ExceptionContainer, or dictionary types from the core library that defines object.
        /// Example: a $type naming System.TimeoutException passes, while System.String or an
        /// unresolvable name fails. A bare value with no children has no $type and passes.
        /// </summary>
        private static bool HasExpectedErrorTypes(JToken token)
        {
            var container = token as JContainer;
            if (container == null)
            {
                return true;
            }

            foreach (var property in container.Descendants().OfType<JProperty>().Where(p => p.Name == "$type"))
            {
                // A non-string $type, or a name Type.GetType cannot resolve (it is told not to
                // throw), counts as not allowed.
                var type = property.Value.Type == JTokenType.String ? Type.GetType((string)property.Value, false) : null;
                if (type == null
                    || !(typeof(Exception).IsAssignableFrom(type)
                         || type == typeof(ExceptionContainer)
                         || (typeof(System.Collections.IDictionary).IsAssignableFrom(type) && type.Assembly == typeof(object).Assembly)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the token and salt on the caller's own instance and returns that same object.
        /// </summary>
        private HubMethodParameterBase AttachHubToken(HubMethodParameterBase parameter)
        {
            var token = GenerateHubToken();
            parameter.InStoreHubClientToken = token.token; 
            parameter.InStoreHubClientSalt = token.salt; 
            return parameter;
        }

        /// <summary>
        /// Each call takes a new salt from Encryptor.GenerateSalt, so the same connection sends a
        /// different token every time. The hashed text is the connection id followed directly by
        /// the location id: for id "abc" and location "42", the input is "abc42". The token and
        /// salt are both sent base64-encoded.
        /// </summary>
        private (string token , string salt) GenerateHubToken()
        {
            var salt = Encryptor.GenerateSalt();
            var token = Convert.ToBase64String(Encryptor.Hash(HubConnection.ConnectionId + _locationId, salt));
            var saltText = Convert.ToBase64String(salt);
            return (token: token, salt:saltText);
        }
    }
}
