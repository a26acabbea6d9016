using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Register;
using Pos.State.Processing;
using Pos.Windows;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's start (186_PosRegister/Start) as far as it runs without WPF: the register's
    /// client, created with the Register.cfg it ships and initialized (it connects to the service
    /// host there, a loopback host here), running the terminal's state over its client interface.
    /// The start's services cannot be built under Mono: the in-store API's MediatR scan of
    /// Enterprise meets its WPF types.
    /// </summary>
    [Collection("Run apart")] // the static service host and the running register client
    public class RegisterStartTests
    {
        private class HostCallback : IHostCallback
        {
            public void OnSettingsChanged()
            {
            }
        }

        [Fact]
        public void TheStartRunsTheRegistersClientAndItsStateOverItsClientInterface()
        {
            var hostSettings = new HostSettings();
            hostSettings.SetHostEndpoint("127.0.0.1", 10051, services: new List<byte> { 0 });
            Host.Initialize(NullLoggerFactory.Instance, hostSettings, new HostCallback());
            Host.AllowConnections(true);
            var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);
            try
            {
                Assert.True(client.Initialize());

                Assert.Same(client, PosWindowsClient.Instance);
                Assert.Equal(1, client.TerminalNumber);
                // The state runs over the client interface the services read (whose PrintHost prints the chits).
                var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
                Assert.Same(PosWindowsClient.ClientInterface, typeof(StateProcessor).GetProperty("State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(processor));
            }
            finally
            {
                client.Terminate();
                Host.Terminate();
            }
        }
    }
}
