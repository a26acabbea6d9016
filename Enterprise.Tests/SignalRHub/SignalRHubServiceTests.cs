/*
 * Runs the hub service program as a child process under mono and checks it end to end with real
 * hub clients. Start copies the program into this instance's temporary folder, writes its config
 * with the {HubURL} placeholder replaced by a free loopback URL from FreeUrl, launches it with -c,
 * and returns only once it prints "Service running...". Each test connects
 * InStoreHubClientInterface clients, checks that broadcasts arrive, and ends the program by
 * writing an empty line to its standard input. The second test also shows a StateEventsPublisher
 * keeping its events while the hub is unreachable and delivering them in publish order once a
 * flush reaches the started hub.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using InStore.SignalR;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using Pos.Clients;
using Pos.Register.Eventing;
using Pos.State.Events;
using Pos.State.Terminal;
using Xunit;

namespace Enterprise.Tests.SignalRHub
{
    /// <summary>The hub service program started in the console (-c) with a HubURL on a free loopback port.</summary>
    public class SignalRHubServiceTests : IDisposable
    {
        private const string Program = "Pos.InStore.CommunicationHub.WindowsService.exe";
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder; Start can run only
        /// once per instance because File.Copy does not overwrite the copied program.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "signalr-hub-" + Guid.NewGuid().ToString("N"));

        public SignalRHubServiceTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public async Task StartedWithDashCItServesTheHubUntilEnter()
        {
            var url = FreeUrl();
            using (var service = Start(url))
            {
                // Keeps draining the redirected output after the ready line so the program never
                // stalls writing to a full pipe; awaited at the end, it completes when the program
                // closes its output.
                var reading = service.StandardOutput.ReadToEndAsync();

                var client = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new SignalRHubTests.NoService(), "location-7");
                var received = new TaskCompletionSource<HubReplyData>();
                client.InitializeHubConnection(url).On<HubReplyData>("OnBroadcastReceived", r => received.TrySetResult(r));
                await client.ConnectToHubWithRetry();
                Assert.True(await client.JoinPrimaryGroup());
                Assert.True(await client.Broadcast(new HubReplyData("menu changed")));
                // WhenAny returns whichever task finishes first, so Assert.Same fails if the
                // broadcast has not arrived within 10 seconds, and Result below then does not
                // block.
                Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(10000)));
                Assert.Equal("menu changed", received.Task.Result.Reply);

                // Enter ends the program with the client still connected.
                service.StandardInput.WriteLine();
                Assert.True(service.WaitForExit(30000));
                Assert.Equal(0, service.ExitCode);
                client.DisconnectFromHub();
                await reading;
            }
        }

        [Fact]
        public async Task TheRegistersStateUpdatesWaitWhileTheHubIsDownAndReachItsClientsOnceItIsUp()
        {
            var url = FreeUrl();
            // The register's publisher (186) with the hub down: the register goes on, its updates wait.
            var hub = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new SignalRHubTests.NoService(), "location-7");
            var publisher = new StateEventsPublisher(hub, url, NullLogger<StateEventsPublisher>.Instance);
            publisher.Publish(new SkimCashEvent(5, 2, DateTime.Now, 120m, 7) { BusinessDate = DateTime.Today, Source = 4, Sequence = 41 });
            publisher.Publish(new TerminalStatusInfo(2, new TerminalStatus { Id = 2, ClientStatus = ClientStatus.Online }, 9, null));
            // Nothing serves the URL yet, so Flush returns false and both published events stay
            // pending in the publisher.
            Assert.False(publisher.Flush());
            Assert.True(publisher.HasPendingWork);

            using (var service = Start(url))
            {
                var reading = service.StandardOutput.ReadToEndAsync();
                // A client of the hub (another terminal) receives the register's broadcasts.
                var terminal = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new SignalRHubTests.NoService(), "location-7");
                var received = new System.Collections.Concurrent.BlockingCollection<string>();
                terminal.InitializeHubConnection(url).On<HubReplyData>("OnBroadcastReceived", reply => received.Add(reply.Reply));
                await terminal.ConnectToHubWithRetry();
                Assert.True(await terminal.JoinSecondaryGroup());

                Assert.True(publisher.ForceFlush());
                Assert.False(publisher.HasPendingWork);
                // The events arrive in the order they were published, each as JSON whose "$type"
                // names the event class; each TryTake waits at most 10 seconds.
                Assert.True(received.TryTake(out var evt, 10000));
                Assert.Contains(nameof(SkimCashEvent), (string)JObject.Parse(evt)["$type"]);
                Assert.Equal(120m, (decimal)JObject.Parse(evt)["Amount"]);
                Assert.True(received.TryTake(out var status, 10000));
                Assert.Contains(nameof(TerminalStatusInfo), (string)JObject.Parse(status)["$type"]);
                hub.DisconnectFromHub();
                terminal.DisconnectFromHub();

                service.StandardInput.WriteLine();
                Assert.True(service.WaitForExit(30000));
                await reading;
            }
        }

        private static string FreeUrl()
        {
            // Port 0 lets the operating system pick a free loopback port; the listener is stopped
            // at once so the hub program can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            return url;
        }

        /// <summary>The hub service program started in the console, once it serves.</summary>
        private Process Start(string url)
        {
            // The program and its settings in a folder of their own; its libraries are found beside the tests.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program), Path.Combine(_folder, Program));
            // The service.config template beside the tests becomes the program's own .config file,
            // with {HubURL} replaced by the chosen URL.
            File.WriteAllText(Path.Combine(_folder, Program + ".config"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignalRHub", "service.config")).Replace("{HubURL}", url));
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(_folder, Program)}\" -c")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = _folder,
            };
            info.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            var service = Process.Start(info);
            string line;
            // Skips earlier output until the ready line; if the output ends first, line is null
            // and the assertion fails instead of returning a program that is not serving.
            while ((line = service.StandardOutput.ReadLine()) != null && line != "Service running...") { }
            Assert.Equal("Service running...", line);
            return service;
        }
    }
}
