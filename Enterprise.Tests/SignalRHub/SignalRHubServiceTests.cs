using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using InStore.SignalR;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Enterprise.Tests.SignalRHub
{
    /// <summary>The hub service program started in the console (-c) with a HubURL on a free loopback port.</summary>
    public class SignalRHubServiceTests : IDisposable
    {
        private const string Program = "Pos.InStore.CommunicationHub.WindowsService.exe";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "signalr-hub-" + Guid.NewGuid().ToString("N"));

        public SignalRHubServiceTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public async Task StartedWithDashCItServesTheHubUntilEnter()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            // The program and its settings in a folder of their own; its libraries are found beside the tests.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program), Path.Combine(_folder, Program));
            File.WriteAllText(Path.Combine(_folder, Program + ".config"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignalRHub", "service.config")).Replace("{HubURL}", url));
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(_folder, Program)}\" -c")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = _folder,
            };
            info.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            using (var service = Process.Start(info))
            {
                string line;
                while ((line = service.StandardOutput.ReadLine()) != null && line != "Service running...") { }
                Assert.Equal("Service running...", line);
                var reading = service.StandardOutput.ReadToEndAsync();

                var client = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new SignalRHubTests.NoService(), "location-7");
                client.InitializeHubConnection(url);
                await client.ConnectToHubWithRetry();
                Assert.True(await client.JoinPrimaryGroup());
                client.DisconnectFromHub();

                service.StandardInput.WriteLine();
                Assert.True(service.WaitForExit(30000));
                await reading;
            }
        }
    }
}
