/*
 * Runs the communication hub program as a child process behind a hand-written IServiceController
 * and boots a hosting register with the in-store API feature flag on. It then checks that an order
 * posted to the hub over HTTP lands in the register's store, and that a malformed one is refused.
 * Control runs from the register's session start, through the monitoring service, into
 * HubService.StartService, which launches the hub and records its API port for the test to call.
 * The static ClientInterface.ConnectionOverride, the Syrator service locator and the fixed MQTT
 * port are shared by the whole process. That is why the class runs apart and why the finally block
 * resets the override and stops the MQTT client, monitor, alert service and hub in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientServiceProxy;
using Pos.Register;
using Pos.Register.Alerting;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.DalneTo;
using Pos.Register.Data.DataAccess;
using Pos.Register.DataPublisher;
using Pos.Register.InStoreApi.Services;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Syrator.Extensions.DependencyInjection;
using Syrator.Foundation;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's in-store API (167): an order posted to the running hub reaches the hosting register's RegisterApiInterface over MQTT and the store's state.</summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class InStoreApiTests
    {
        /// <summary>
        /// The Windows service control (which Mono has not) over the hub program, installed as the
        /// in-store API service: the register starts it as the flag comes on.
        /// </summary>
        private class HubService : IServiceController
        {
            /// <summary>
            /// The hub process; null until the monitor calls StartService, and read by
            /// IsServiceRunning and the test's cleanup.
            /// </summary>
            public Process Hub;
            /// <summary>
            /// Only valid once StartService has run; the test reads it after asserting the service
            /// is running.
            /// </summary>
            public int ApiPort;
            /// <summary>
            /// Only the in-store API service's name reports as installed, so the monitor treats any
            /// other service as absent.
            /// </summary>
            public bool IsServiceInstalled(string serviceName) => serviceName == InStoreApiMonitoringService.InStoreApiServiceName;
            /// <summary>
            /// The name is ignored: "running" means a hub process exists and has not exited, which
            /// is why the cleanup can pass null.
            /// </summary>
            public bool IsServiceRunning(string serviceName) => Hub != null && !Hub.HasExited;
            /// <summary>
            /// Does not wait for the process to exit, and does nothing when the hub was never
            /// started.
            /// </summary>
            public void StopService(string serviceName) => Hub?.Kill();

            public void StartService(string serviceName)
            {
                // The hub's build output is found by walking four directories up from the test's
                // output directory, so the hub must already be built in Debug for net10.0 there.
                var hubDll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../114_InStoreCommunicationHub/bin/Debug/net10.0/InStore.CommunicationHub.dll"));
                // Binding port 0 has the OS pick a free loopback port; the listener is stopped
                // straight away so the hub can bind that port itself.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                ApiPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The register joins the broker on its fixed port (Constants.MqttPort), so the hub serves it there.
                Hub = Process.Start(new ProcessStartInfo("dotnet", $"\"{hubDll}\" --InstoreApi:Port={ApiPort} --MqttOptions:Port={Pos.Register.InStoreApi.Constants.MqttPort}")
                    { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(hubDll) });
                // Empty handlers, together with the Begin…ReadLine calls below, keep draining the
                // redirected stdout and stderr so the hub never blocks on a full pipe.
                Hub.OutputDataReceived += (s, e) => { };
                Hub.ErrorDataReceived += (s, e) => { };
                Hub.BeginOutputReadLine();
                Hub.BeginErrorReadLine();
            }
        }

        /// <summary>
        /// Builds a location with terminal 4, item 1 and employee 9, which are the ids the posted
        /// order is rewritten to carry, so the API's validation against the store can pass.
        /// </summary>
        [Fact]
        public async Task AnOrderPostedToTheHubIsInTheStoreWithTheRegistersOrderIdAndAMalformedOneIsRefused()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Items.Add(1, new Pos.Item { Id = 1, Name = "Burger" });
            settings.Employees.Add(9, new Pos.Employee { Id = 9, FirstName = "Pat" });
            // Registered as the register's IServiceController below, so the monitor starts and
            // stops this object's hub rather than a Windows service.
            var hub = new HubService();
            var flag = InStoreApiMonitoringService.EnableInStoreApiFeatureFlagName;
            // The register started in RegisterApp.OnStartup's order: its client services (the monitor is
            // not yet the master's), then its hosting; its frontend service gives the in-store API's flag on.
            using (var register = new HostingRegister(settings, 4, null, service => service.FeatureFlags = JObject.FromObject(new Dictionary<string, FeatureFlag> { [flag] = new FeatureFlag(flag, true) }),
                services => RegisterStart.AddEmployeeCredentialServices(services.AddSingleton<IServiceController>(hub).AddRegisterAlertingServices().AddDalneTo().AddRegisterPublisherServices()
                    .AddTransient(typeof(IRegisterKeyValueRepository<>), typeof(RegisterKeyValueRepository<>))
                    .AddSingleton<Pos.Windows.Interfaces.IConnectionEventService, Pos.Windows.Service.ConnectionEventService>()),
                r => RegisterStart.StartClientServices(r.Services, r.Client)))
            {
                // Resolved before the try so the finally block can dispose it even if the session
                // never begins.
                var monitor = register.Services.GetRequiredService<IInStoreApiMonitoringService>();
                // A client connection to the register's own host on loopback at the port the
                // hosting register listens on.
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                try
                {
                    // The flag alone does not start the hub; it starts only once a session begins.
                    Assert.False(hub.IsServiceRunning(InStoreApiMonitoringService.InStoreApiServiceName));
                    // The register's connection to its own host (RegisterStart.Connect, whose connection class reaches WPF): its session
                    // begun, whose environment hands the start's flag service the flags, and the monitor starts the hub's service and joins its broker.
                    connection.Initialize();
                    // The object is created without running its constructor; only the PosService
                    // property, set through its base type by reflection, is filled, borrowing the
                    // live service of the connection above.
                    var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    // Static, so every later client call in the process goes through this
                    // connection until the finally block clears it.
                    ClientInterface.ConnectionOverride = registerConnection;
                    PosWindowsClient.ClientInterface.BeginSession(register.Client.Token, register.Client.TerminalType, 4, false, register.Client.SystemInformation);
                    // The hub is already running when BeginSession returns, so the monitor starts
                    // it during the session start.
                    Assert.True(hub.IsServiceRunning(InStoreApiMonitoringService.InStoreApiServiceName));
                    // The terminal's state, as the registrar (179's WindowsServiceProviderRegistrar, which reads WPF) registers it.
                    Syrator.Services.ServiceProvider.Instance.RegisterInstance<IClientInterface>(PosWindowsClient.ClientInterface, Syrator.Services.AlreadyRegisteredBehaviors.IgnoreIfExists);
                    // Its state's settings, as its first synchronization with its host loads them; the API validates orders against them.
                    PosWindowsClient.ClientInterface.Assign(register.Store);

                    // Only usable after the assertion above, since ApiPort is set when the hub is
                    // started.
                    var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{hub.ApiPort}") };
                    HttpResponseMessage login = null;
                    // Retries the login every 200 ms while the hub is not yet listening. When i
                    // reaches 150 (about 30 s) the exception filter is false and the
                    // HttpRequestException fails the test. Any response, including a non-success
                    // one, ends the loop.
                    for (var i = 0; login == null; i++)
                    {
                        try { login = await http.PostAsync("/api/authentication/authenticate", new StringContent("{\"UserName\":\"SuperUser\",\"Password\":\"<API_USER_PASSWORD>\"}", Encoding.UTF8, "application/json")); }
                        catch (HttpRequestException) when (i < 150) { await Task.Delay(200); }
                    }
                    // The "token" field of the login response becomes the bearer token for every
                    // later request.
                    http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", (string)JObject.Parse(await login.Content.ReadAsStringAsync())["token"]);
                    // Sent with every request from here on.
                    http.DefaultRequestHeaders.Add("RequestId", "test");
                    // Posts the order and repeats the post every 500 ms while the status is 5xx,
                    // up to 31 posts (about 15 s). It returns the last response, which may still
                    // be an error, so callers assert on its status. A 4xx answer is returned at
                    // once.
                    async Task<HttpResponseMessage> Post(string order)
                    {
                        HttpResponseMessage response;
                        // Until the register (503) and the hub's own client (500) have joined the broker the hub refuses.
                        for (var i = 0; (int)(response = await http.PostAsync("/register/v1/order", new StringContent(order, Encoding.UTF8, "application/json"))).StatusCode >= 500 && i < 30; i++)
                        {
                            await Task.Delay(500);
                        }

                        return response;
                    }

                    // The order as the API documents it (its addOrder example), from register 4 for Pat, with a burger, to be picked up in an hour.
                    var guid = Guid.NewGuid();
                    // Each Replace needs its exact substring in OrderJson, and string.Replace
                    // leaves the text unchanged when there is no match. The Guid is anchored by
                    // the following HasMovedItems key, so only the order's own "Guid" field is
                    // replaced, not the other Guid-valued fields with the same text. The pickup
                    // time uses the sortable "s" format, an hour ahead of local time.
                    var posted = await Post(OrderJson.Replace("\"Entries\":[]", "\"Entries\":[{\"Type\":0,\"Id\":1,\"ItemId\":1,\"Quantity\":1,\"Units\":1,\"Price\":2.5,\"Description\":\"Burger\"}]")
                        .Replace("\"FutureOrder\":null", $"\"FutureOrder\":{{\"PickupTime\":\"{DateTime.Now.AddHours(1):s}\"}}").Replace("00000000-0000-0000-0000-000000000000\",\"HasMovedItems", guid + "\",\"HasMovedItems").Replace("\"TerminalId\":0", "\"TerminalId\":4").Replace("\"OwnerId\":0", "\"OwnerId\":9"));
                    var body = await posted.Content.ReadAsStringAsync();
                    // Passing the body as the message shows the hub's error text when the status
                    // is not OK.
                    Assert.True(posted.StatusCode == HttpStatusCode.OK, body);
                    // The returned id has an "OrderId-" prefix; the rest is parsed as the store's
                    // numeric id, so "OrderId-12" gives 12.
                    var id = long.Parse(((string)JObject.Parse(body)["orderId"]).Substring("OrderId-".Length));
                    var order = register.Store.Orders.GetById(id);
                    // Single throws if the stored order has other than one entry; the tuple
                    // compares the Guid the test sent and the burger's item id 1.
                    Assert.Equal((guid, 1), (order.Guid, ((Pos.State.Ordering.OrderItem)order.Entries.Items.Single()).ItemId));

                    // An order that is not one: the API's validation error.
                    var refused = await Post("{\"Entries\":{}}");
                    Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
                    Assert.Equal("JsonException", (string)JObject.Parse(await refused.Content.ReadAsStringAsync())["title"]);
                }
                finally
                {
                    // Cleared first so later tests in the process do not reuse this test's
                    // connection.
                    ClientInterface.ConnectionOverride = null;
                    await register.Services.GetRequiredService<IMqttClientService>().StopAsync();
                    ((InStoreApiMonitoringService)monitor).Dispose();
                    register.Services.GetRequiredService<IAlertService>().Dispose();
                    connection.Terminate();
                    // Kills the hub only if it is still alive; the monitor's Dispose above may
                    // already have stopped it through StopService.
                    if (hub.IsServiceRunning(null)) hub.Hub.Kill();
                }
            }
        }

        /// <summary>
        /// A serialized empty order. Its "Entries":[], "FutureOrder":null, "TerminalId":0,
        /// "OwnerId":0 and Guid/HasMovedItems substrings are the anchors the test's Replace calls
        /// rely on, so reformatting this text makes those replacements silently do nothing.
        /// </summary>
        private const string OrderJson = "{\"AdditionalData\":null,\"Balance\":0,\"CellDestination\":0,\"Change\":0,\"Closed\":false,\"ClosedByEmployeeId\":0,\"CloseTime\":\"0001-01-01T00:00:00\",\"CoverCount\":1,"
            + "\"CustomerAccountNumber\":null,\"CustomerAssigned\":false,\"CustomerAssignedTime\":\"0001-01-01T00:00:00\",\"CustomerId\":\"00000000-0000-0000-0000-000000000000\",\"CustomerIdentificationMethod\":0,"
            + "\"CustomerMaskedAccountNumber\":null,\"Delivery\":null,\"Deposits\":[],\"DepositTotal\":0.0,\"DestinationId\":0,\"Discounts\":[],\"DiscountTotal\":0.0,\"Donations\":[],\"EditCount\":0,"
            + "\"EmailAddress\":null,\"Entries\":[],\"ExternalLoyaltyAccount\":null,\"FirstCloseTime\":\"0001-01-01T00:00:00\",\"FirstPaidTime\":null,\"FirstSendTime\":\"0001-01-01T00:00:00\","
            + "\"ManualSortPriority\":2147483647,\"FutureOrder\":null,\"GiftCardTotal\":0.0,\"GrossSales\":0.0,\"Guid\":\"00000000-0000-0000-0000-000000000000\",\"HasMovedItems\":false,"
            + "\"HasTaxFreeItems\":false,\"IsEditing\":false,\"IsFired\":false,\"IsFutureOrder\":false,\"IsNewOrder\":true,\"IsLaneOrder\":false,\"ItemSales\":0.0,\"LaneId\":0,"
            + "\"LastSendTime\":\"0001-01-01T00:00:00\",\"MarketingCampaignIds\":[],\"ModifiedTime\":\"0001-01-01T00:00:00\",\"Name\":\"\",\"NextUniqueId\":0,\"Number\":-1,"
            + "\"OpenTime\":\"0001-01-01T00:00:00\",\"OrderRushed\":false,\"OrderRushedTime\":null,\"Overpayment\":0,\"OwnerId\":0,\"OwnerDisplayName\":\"\",\"PartyId\":1,\"Payments\":[],"
            + "\"PersistedOrderTableId\":null,\"PreviousLaneId\":null,\"PrintCount\":0,\"PrintedMessageIds\":null,\"Promotions\":[],\"RemovedPromotionsIDs\":[],\"PromotionTotal\":0.0,"
            + "\"ReceiptPrintCount\":0,\"ChitPrintCount\":0,\"Refund\":false,\"RefundReasonId\":0,\"Reopened\":false,\"Rounding\":0,\"SectionId\":0,\"SendCount\":0,\"Sent\":false,"
            + "\"ShiftId\":\"00000000-0000-0000-0000-000000000000\",\"Source\":1,\"State\":0,\"SubTotal\":0,\"Surcharges\":[],\"SurchargeTotal\":0.0,\"Tax\":0,\"TaxExempt\":false,"
            + "\"TaxExemptId\":null,\"TerminalId\":0,\"TillNumber\":0,\"Total\":0,\"TotalSum\":\"$0.00\",\"TotalTime\":{\"Ticks\":0,\"Days\":0,\"Hours\":0,\"Milliseconds\":0,\"Minutes\":0,"
            + "\"Seconds\":0,\"TotalDays\":0,\"TotalHours\":0,\"TotalMilliseconds\":0,\"TotalMinutes\":0,\"TotalSeconds\":0},\"Training\":false,\"Version\":0,\"Id\":0}";
    }
}
