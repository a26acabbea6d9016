/*
 * Drives the SDK's public API end to end inside the test process. Each test writes a settings file
 * for its own temp folder and calls InitADSDK pointing at that folder. The first test also runs a
 * sale against a TerminalStandIn listening on the configured CCTPORT. Each test ends with
 * ExitADSDK. The constructor takes the TerminalPipelineTests.Sdk monitor and Dispose releases it,
 * so these tests do not overlap with other tests that lock the same object. Results are checked by
 * reading ResponseCode and other elements from the XML strings the API returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using ADSDK;
using IApiInterface.Request;
using IApiInterface.Response;
using MelvoRix;
using MelvoRix.MessageBuilder;
using Newtonsoft.Json.Linq;
using UtilityManager;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The SDK as the payment-device driver uses it in-process: InitADSDK with its configuration
    /// file, a sale through ProcessRequest to the terminal (a stand-in on the configured terminal
    /// port) and back, and ExitADSDK.
    /// </summary>
    public sealed class AdsdkApiTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in N format (no dashes) per test instance, so separate tests do not share a
        /// settings file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "adsdk-" + Guid.NewGuid().ToString("N"));

        public AdsdkApiTests()
        {
            // Held from construction until Dispose, which xUnit calls after the test method. The
            // whole test, including SDK start-up and shutdown, therefore runs under the shared
            // lock.
            Monitor.Enter(TerminalPipelineTests.Sdk);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Monitor.Exit(TerminalPipelineTests.Sdk);
            // This is needed besides the directory delete. Because the backslash is part of the
            // file name here, the settings file sits next to the folder rather than inside it.
            File.Delete(folder + "\\TelbedorEnterpriseSDK.config");
            // An IOException from the recursive delete is swallowed, so cleanup cannot fail a test
            // whose assertions passed.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Binds port 0 on loopback so the OS assigns an unused port, reads that number and
        /// releases the listener. The caller gets a port that was free at that moment.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Reply handler for TerminalStandIn. It builds an approving TransResponse with batch 00001
        /// and one detail line whose TotalApprovedAmount echoes the request's TransactionTotal, so
        /// a 9.99 sale comes back approved for 9.99. It then serializes that through JsonHelper and
        /// parses it into a JObject.
        /// </summary>
        private static JObject Approve(string name, JObject request)
        {
            var response = new TransResponse { BatchNumber = "00001", TransDetailsData = new TransDetailsData() };
            response.TransDetailsData.TransDetailData.Add(new TransDetailData
            {
                ResponseCode = "00000",
                ResponseText = "APPROVED",
                TotalApprovedAmount = request.ToObject<TransRequest>().TransAmountDetails.TransactionTotal
            });
            return JObject.Parse(JsonHelper.SerializeJson(response, false, true));
        }

        /// <summary>
        /// The ref argument for the PayloadJsonRequest.ProcessRequest call made on each payload the
        /// terminal receives; nothing in these tests reads it back.
        /// </summary>
        private static PayloadJsonRequest unused;

        [Fact]
        public void InitSaleAndExitThroughTheSdkApi()
        {
            // Becomes CCTPORT in the settings file, and the same number is given to
            // TerminalStandIn below.
            int terminalPort = FreePort();
            // The SDK looks for "<ConfigFilePath>\TelbedorEnterpriseSDK.config": on this system the
            // backslash is part of the file name.
            File.WriteAllText(folder + "\\TelbedorEnterpriseSDK.config",
                "<configuration><appSettings><add key=\"POSMODE\" value=\"1\"/><add key=\"CCTPORT\" value=\"" + terminalPort +
                "\"/><add key=\"PORTNO\" value=\"" + FreePort() + "\"/><add key=\"ISJSON\" value=\"N\"/><add key=\"ISREGISTERED\" value=\"Y\"/>" +
                "<add key=\"TIMEOUT\" value=\"15\"/></appSettings></configuration>");
            var api = new ADSDKAPI();

            // Sent before any TerminalStandIn exists; its response code is asserted later, after
            // the sale.
            string init = api.InitADSDK("<InitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ConfigFilePath>" + folder + "</ConfigFilePath></InitAdsdkRequest>");
            TerminalStandIn terminal = null;
            try
            {
                // Retries TerminalStandIn on a SocketException, sleeping 100 ms each time. The
                // exception filter lets attempts 0 to 49 retry, so a failure on attempt 50 (about
                // five seconds in) propagates and fails the test.
                for (int attempt = 0; terminal == null; attempt++)
                {
                    try { terminal = new TerminalStandIn(terminalPort, Approve, payload => new PayloadJsonRequest().ProcessRequest(1, payload, ref unused)); }
                    catch (SocketException) when (attempt < 50) { Thread.Sleep(100); }
                }
                // Polls up to 100 times at 100 ms (about ten seconds) until BeltetraFactory
                // reports a connected address for CCTID 1. The sale goes out after that, or once
                // the wait runs out.
                for (int wait = 0; wait < 100 && string.IsNullOrEmpty(BeltetraFactory.GetConnectedBeltetraIpAddress("1")); wait++)
                    Thread.Sleep(100);

                // A type 01 sale for 9.99; its reply is expected to carry the total that Approve
                // echoed back.
                string sale = api.ProcessRequest("<TransRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ADSDKSpecVer>6.8</ADSDKSpecVer>" +
                    "<TransactionType>01</TransactionType><TransAmountDetails><TransactionTotal>9.99</TransactionTotal></TransAmountDetails></TransRequest>");

                Assert.Equal("00000", XDocument.Parse(init).Descendants("ResponseCode").Single().Value);
                Assert.Equal("TransRequest", terminal.LastRequestName);
                Assert.Equal("9.99", XDocument.Parse(sale).Descendants("TotalApprovedAmount").Single().Value);
            }
            finally
            {
                // Runs whether or not the assertions above pass, so ExitADSDK is called before
                // Dispose releases the lock. The terminal is disposed only after the exit call.
                string exit = api.ExitADSDK("<ExitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID></ExitAdsdkRequest>");
                terminal?.Dispose();
                Assert.Equal("00000", XDocument.Parse(exit).Descendants("ResponseCode").Single().Value);
            }
        }

        [Fact]
        public void AnInitThatFindsNoConfigFileDoesNotRefuseTheNextInit()
        {
            File.WriteAllText(folder + "\\TelbedorEnterpriseSDK.config",
                "<configuration><appSettings><add key=\"POSMODE\" value=\"1\"/><add key=\"CCTPORT\" value=\"" + FreePort() +
                "\"/><add key=\"PORTNO\" value=\"" + FreePort() + "\"/><add key=\"ISJSON\" value=\"N\"/><add key=\"ISREGISTERED\" value=\"Y\"/></appSettings></configuration>");
            var api = new ADSDKAPI();
            const string request = "<InitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ConfigFilePath>{0}</ConfigFilePath></InitAdsdkRequest>";

            // A ConfigFilePath with no settings file. The test expects 40005 for it, then 00000
            // for the real folder on the same ADSDKAPI instance.
            string missing = api.InitADSDK(string.Format(request, folder + "-missing"));
            string init = api.InitADSDK(string.Format(request, folder));
            // Called before the assertions, so the SDK is shut down even if one of them fails.
            api.ExitADSDK("<ExitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID></ExitAdsdkRequest>");

            Assert.Equal("40005", XDocument.Parse(missing).Descendants("ResponseCode").Single().Value);
            Assert.Equal("00000", XDocument.Parse(init).Descendants("ResponseCode").Single().Value);
        }

        [Fact]
        public void AnExitThatFailsValidationLeavesTheSdkRunningAndRefusingASecondInit()
        {
            File.WriteAllText(folder + "\\TelbedorEnterpriseSDK.config",
                "<configuration><appSettings><add key=\"POSMODE\" value=\"1\"/><add key=\"CCTPORT\" value=\"" + FreePort() +
                "\"/><add key=\"PORTNO\" value=\"" + FreePort() + "\"/><add key=\"ISJSON\" value=\"N\"/><add key=\"ISREGISTERED\" value=\"Y\"/></appSettings></configuration>");
            var api = new ADSDKAPI();
            string request = "<InitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID><ConfigFilePath>" + folder + "</ConfigFilePath></InitAdsdkRequest>";

            string init = api.InitADSDK(request);
            // This request lacks APPID and CCTID, and the test expects 40007 for it.
            string badExit = api.ExitADSDK("<ExitAdsdkRequest><POSID>POS1</ExitAdsdkRequest>");
            // No valid exit precedes this second init, and the test expects 40051 for it. The exit
            // after it is what shuts the SDK down.
            string again = api.InitADSDK(request);
            api.ExitADSDK("<ExitAdsdkRequest><POSID>POS1</POSID><APPID>APP1</APPID><CCTID>1</CCTID></ExitAdsdkRequest>");

            Assert.Equal("00000", XDocument.Parse(init).Descendants("ResponseCode").Single().Value);
            Assert.Equal("40007", XDocument.Parse(badExit).Descendants("ResponseCode").Single().Value);
            Assert.Equal("40051", XDocument.Parse(again).Descendants("ResponseCode").Single().Value);
        }
    }
}
