/*
 * Runs requests through AesdkFactory end to end against a TerminalStandIn connected to the SDK's
 * terminal port, which answers each request it is handed. The constructor takes the static Sdk
 * lock and writes a rule set into a temp folder. It then points AesdkConfig at the folder and two
 * free ports, loads the rules, and starts the terminal communicator and the TCP listener thread
 * before connecting the terminal. Dispose stops these and releases the lock. Tests assert on the
 * response XML and on the request the terminal last saw; some also use the SQLite tables or the
 * config reader.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using FormFactorHandler;
using IApiInterface;
using IApiInterface.Request;
using IApiInterface.Response;
using MelvoRix;
using MelvoRix.MessageBuilder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UtilityManager;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The SDK's request pipeline (AesdkFactory) from a POS request to the terminal and back, with
    /// a terminal stand-in on the SDK's terminal port; and the same through the SDK's TCP listener.
    /// </summary>
    public sealed class TerminalPipelineTests : IDisposable
    {
        /// <summary>
        /// A static lock held from the constructor until Dispose, so test instances sharing
        /// AesdkConfig's static settings and the listeners do not overlap.
        /// </summary>
        internal static readonly object Sdk = new object();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sdk-" + Guid.NewGuid().ToString("N"));
        private readonly TerminalStandIn terminal;
        private readonly FormFactorHandler.TelbedorDriver driver = new FormFactorHandler.TelbedorDriver();

        private static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free port. The probe is stopped at once so
            // the SDK can bind the port it reports.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public TerminalPipelineTests()
        {
            Monitor.Enter(Sdk);
            Directory.CreateDirectory(folder);
            // Rules: TransactionType must be exactly two digits, and TransactionTotal must be
            // digits, a dot and two decimals. A request that breaks them is refused in the last
            // test.
            File.WriteAllText(Path.Combine(folder, "RuleSet.ini"), "{\"TransRequest\":{\"TransactionType\":\"^[0-9]{2}$#M#2\",\"TransAmountDetails\":{\"TransactionTotal\":\"^[0-9]+\\\\.[0-9]{2}$#M#1~12\"}}}");
            AesdkConfig.Initialize();
            AesdkConfig.ADSDK_DLL_PATH = folder;
            AesdkConfig.POS_MODE = 1;
            AesdkConfig.IS_JSON = false;
            // 15 is the value the truncated-config test expects to remain.
            AesdkConfig.TIME_OUT = 15;
            // Two separate ports are used: BELTETRA_PORT for the terminal and PORT_NO for the POS
            // listener.
            AesdkConfig.BELTETRA_PORT = FreePort();
            AesdkConfig.PORT_NO = FreePort();
            ValidationEngine.LoadRuleSet(folder);

            BeltetraFactory.StartBeltetraCommunicator();
            // The listener runs on its own background thread so the constructor can continue.
            new Thread(driver.StartListeningAesdkPort) { IsBackground = true }.Start();
            // The terminal connects last, after the communicator has been started on its port.
            terminal = Connect(AesdkConfig.BELTETRA_PORT);
        }

        /// <summary>
        /// The terminal approves a sale for its total and answers other requests with approval.
        /// </summary>
        private static TerminalStandIn Connect(int port)
        {
            // Retries every 100 ms while the port opens. Attempts 0 to 49 are caught, and the
            // exception from attempt 50 passes the filter and fails the constructor, about five
            // seconds in.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    // Payload-wrapped requests are opened with PayloadJsonRequest.ProcessRequest,
                    // whose ref argument needs the static field below.
                    return new TerminalStandIn(port, Answer, payload => new PayloadJsonRequest().ProcessRequest(1, payload, ref Unused));
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Gives the ref parameter above a variable; nothing reads it.
        /// </summary>
        private static PayloadJsonRequest Unused;

        /// <summary>
        /// The POS side's connection to the SDK's listener, once its thread listens.
        /// </summary>
        private static TcpClient ConnectToListener()
        {
            // The same retry as Connect, here for the POS listener that starts on its own thread.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", AesdkConfig.PORT_NO);
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Requests other than TransRequest get a plain approval. A sale gets one detail whose
        /// approved total equals the requested total, so tests can check that the amount made the
        /// round trip.
        /// </summary>
        private static JObject Answer(string name, JObject request)
        {
            if (name != "TransRequest")
                return new JObject { ["ResponseCode"] = "00000", ["ResponseText"] = "APPROVED" };
            var sale = request.ToObject<TransRequest>();
            var response = new TransResponse
            {
                BatchNumber = "00001",
                TransDetailsData = new TransDetailsData()
            };
            response.TransDetailsData.TransDetailData.Add(new TransDetailData
            {
                ResponseCode = "00000",
                ResponseText = "APPROVED",
                TotalApprovedAmount = sale.TransAmountDetails.TransactionTotal
            });
            // Serialized with the SDK's JsonHelper and parsed back, so the body has the keys
            // JsonHelper writes for a TransResponse.
            return JObject.Parse(JsonHelper.SerializeJson(response, false, true));
        }

        public void Dispose()
        {
            // The terminal is closed before the listeners stop. An IOException on deleting the
            // folder is ignored.
            terminal.Dispose();
            driver.StopListeningAesdkPort();
            BeltetraFactory.StopBeltetraCommunicator();
            Monitor.Exit(Sdk);
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Builds a minimal TransRequest. Both values are inserted unescaped, so tests can pass
        /// ones that break the rule set.
        /// </summary>
        private static string Sale(string transactionType, string total) =>
            "<TransRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ADSDKSpecVer>6.8</ADSDKSpecVer><TransactionType>" + transactionType +
            "</TransactionType><TransAmountDetails><TransactionTotal>" + total + "</TransactionTotal></TransAmountDetails></TransRequest>";

        /// <summary>
        /// Returns the text of the first element with that name anywhere in the response, or null
        /// if there is none.
        /// </summary>
        private static string Detail(string response, string name) =>
            XDocument.Parse(response).Descendants(name).FirstOrDefault()?.Value;

        [Fact]
        public void SaleGoesToTheTerminalAndItsApprovalComesBack()
        {
            string response = AesdkFactory.ProcessAesdkApi(Sale("01", "12.50"), 101);

            // First the request must have reached the terminal by name, then the approval and
            // 12.50 must come back in the XML.
            Assert.Equal("TransRequest", terminal.LastRequestName);
            Assert.Equal("00000", Detail(response, "ResponseCode"));
            Assert.Equal("12.50", Detail(response, "TotalApprovedAmount"));
        }

        [Fact]
        public void TheShippingFirstNameAndEmailReachTheTerminalUnderTheirKeys()
        {
            // Inserts a ShippingAddress block just before the request's closing tag.
            AesdkFactory.ProcessAesdkApi(Sale("01", "12.50").Replace("</TransRequest>",
                "<ShippingAddress><ShippingFirstName>Ann</ShippingFirstName><ShippingEmailId>ann@example.com</ShippingEmailId></ShippingAddress></TransRequest>"), 104);

            // The terminal sees JSON keyed by numeric codes, and these two values are expected
            // under 6.17 and 6.27 inside 301.98.
            Assert.Equal("Ann", (string)terminal.LastRequest["301.98"]["6.17"]);
            Assert.Equal("ann@example.com", (string)terminal.LastRequest["301.98"]["6.27"]);
        }

        [Fact]
        public void TheMerchantIdentifierOfATerminalsReplyIsRead()
        {
            // BuildResponse is called directly on a reply in the terminal's JSON form, with no
            // terminal involved; the 301.54.1 entry must come out as MerchantIdentifier.
            var response = (TransResponse)new TransResponse().BuildResponse(new IdentityData { AdsdkSpecVersion = "6.8" }, 105, "1",
                "{\"TransResponse\":{\"302.3\":{\"302.4\":[{\"72.2\":\"00000\",\"72.6\":\"APPROVED\",\"301.54\":{\"301.54.1\":\"M1001\",\"301.54.2\":\"T1\"}}]}}}");

            Assert.Equal("M1001", response.TransDetailsData.TransDetailData.Single().ECOMMInfo.MerchantIdentifier);
        }

        [Fact]
        public void SaleOverTheTcpListenerIsAnsweredOnTheSameConnection()
        {
            string response;
            // The same sale as the first test, but written raw to the POS listener socket instead
            // of through AesdkFactory.
            using (var pos = ConnectToListener())
            {
                var stream = pos.GetStream();
                byte[] request = Encoding.UTF8.GetBytes(Sale("01", "7.25"));
                stream.Write(request, 0, request.Length);
                stream.ReadTimeout = 20000;
                var reply = new StringBuilder();
                var buffer = new byte[65536];
                // TCP may split the reply, so reads continue until the closing TransResponse tag
                // arrives. A read of 0 means the connection closed early and fails the test, and
                // the 20-second timeout stops a hang.
                while (!reply.ToString().Contains("</TransResponse>"))
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    Assert.NotEqual(0, read);
                    reply.Append(Encoding.UTF8.GetString(buffer, 0, read));
                }
                response = reply.ToString();
            }

            Assert.Equal("00000", Detail(response, "ResponseCode"));
            // 7.25 must match the total sent, because Answer echoes the requested total.
            Assert.Equal("7.25", Detail(response, "TotalApprovedAmount"));
        }

        [Fact]
        public void OfflineSaleOfTheTerminalIsStoredForTheHost()
        {
            AesdkMethod.UpdateDatabase(1);
            var db = new SqliteHelper();
            // Adds a TID row for 1001 with OfflineAllowed set to Y; formFactorId in the message
            // below names the same TID.
            Assert.True(db.Insert("tblTIDSetup", new System.Collections.Generic.Dictionary<string, string> { { "TID", "1001" }, { "RSA_Status", "0" }, { "OfflineAllowed", "Y" } }));
            // The payload is hex-encoded with ConvertStringToHex and wrapped between STX and ETX
            // text inside the JSON message.
            string payload = "{\"1.3\":\"1001\",\"4.11\":\"12.50\",\"4.2\":\"77\"}";
            string message = "{\"StoreAndForwardRequest\":{\"MessageType\":\"OT\",\"HostRequest\":{\"encryptionFlag\":\"00\",\"formFactorId\":\"1001\",\"txnDateTime\":\"12132026101500\",\"payload\":\"STX" +
                AesdkMethod.ConvertStringToHex(payload) + "ETX\"}},\"AdditionalInfo\":{\"ThreadID\":\"5\"}}";

            // Sent as the terminal's own message. It goes through the same lock as the heartbeat
            // loop, so the two exchanges do not interleave on the socket.
            string reply = terminal.Send(message);

            // Response code 00 and exactly one stored row of type OT show that the sale was kept.
            Assert.Equal("00", (string)JObject.Parse(reply)["StoreAndForwardResponse"]["HostResponse"]["responseCode"]);
            var stored = db.GetDataTable("SELECT * FROM tblTransSnF");
            Assert.Equal(1, stored.Rows.Count);
            Assert.Equal("OT", stored.Rows[0]["Request_Type"].ToString());
        }

        [Fact]
        public void AResolveOfAnAlertThatIsClosedLeavesItClosed()
        {
            AesdkMethod.UpdateDatabase(1);
            var states = new ServiceProvider.StateManager.SmHelper();
            // Error-status rows for terminal 1001 are added and initialized before the alert
            // request is made.
            states.AddErrorStatus("1001");
            states.InitializeErrorStatus();
            bool stored = false;

            new ServiceProvider.StateManager.SmAlertRequest().CreateSMAlertRequest(new ServiceProvider.StateManager.SmRequestParameter { m18 = "07", TID = "1001" }, ref stored);

            Assert.True(stored);
            // The request must be stored, and the status read back for 1001 under e07 must still
            // be N afterwards.
            Assert.Equal("N", states.GetStatus("1001", "e07"));
        }

        [Fact]
        public void EachCardsLimitsReachTheTerminalWithoutTheCardBeforeIt()
        {
            // Two cards with one tender item each: card 1 sets parameter 1 to 25.00, and card 2
            // sets parameter 2 to 10.00.
            AesdkFactory.ProcessAesdkApi("<SetLimitRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ADSDKSpecVer>6.8</ADSDKSpecVer>" +
                "<SetLimitType>0</SetLimitType><SetLimitDetailsInfo>" + Limit("1", "50", "1", "25.00") + Limit("2", "51", "2", "10.00") +
                "</SetLimitDetailsInfo></SetLimitRequest>", 103);

            Assert.Equal("SetLimitRequest", terminal.LastRequestName);
            // Each card's string places its value by parameter: 25.00 in the second field for card
            // 1 and 10.00 in the third for card 2. Card 1's value must not appear in card 2's
            // string.
            Assert.Equal("1{RS}25.00{RS}{RS}~~{RS}~~{RS}~~{RS}~~{RS}", (string)terminal.LastRequest["92.26.1"]);
            Assert.Equal("1{RS}{RS}10.00{RS}~~{RS}~~{RS}~~{RS}~~{RS}", (string)terminal.LastRequest["92.26.2"]);
        }

        /// <summary>
        /// Builds one SetLimitDetails block for a card with one tender item.
        /// </summary>
        private static string Limit(string cardType, string tenderType, string parameterId, string value) =>
            "<SetLimitDetails><CardType>" + cardType + "</CardType><CardTypeEnable>1</CardTypeEnable><TenderDetails><TenderDetail><TenderType>" + tenderType +
            "</TenderType><TenderItem><ParameterID>" + parameterId + "</ParameterID><ParameterValue>" + value + "</ParameterValue></TenderItem></TenderDetail></TenderDetails></SetLimitDetails>";

        [Fact]
        public void ATruncatedConfigFileLeavesTheSettingsAsTheyWere()
        {
            string config = Path.Combine(folder, "TelbedorEnterpriseSDK.config");
            // The closing tags are missing, so the file cannot be parsed as XML.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"TIMEOUT\" value=\"30\"/>");

            AesdkConfig.ReadValuesFromConfig(config);

            // TIME_OUT keeps the 15 set in the constructor, not the 30 written in the broken file.
            Assert.Equal(15, AesdkConfig.TIME_OUT);
        }

        [Fact]
        public void RequestBreakingTheRulesIsRefusedWithoutReachingTheTerminal()
        {
            // 1A fails the two-digit rule for TransactionType.
            string response = AesdkFactory.ProcessAesdkApi(Sale("1A", "12.50"), 102);

            // Null here means the terminal never received a request. The response carries 40001
            // and names the failing field.
            Assert.Null(terminal.LastRequestName);
            Assert.Equal("40001", Detail(response, "ResponseCode"));
            Assert.Contains("Invalid Data Input for TransactionType", response);
        }
    }
}
