using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Register;
using Pos.State.Processing;
using Pos.Windows;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's start (186_PosRegister/Start) as far as it runs without WPF: the register's
    /// client, running the terminal's state over its client interface. Its initialization cannot
    /// run under Mono: the register's connection (179's PosWindowsClientConnection) reaches the WPF
    /// app (PosApp) as it is created; nor can the start's services: the in-store API's MediatR
    /// scan of Enterprise meets its WPF types.
    /// </summary>
    [Collection("Run apart")] // the static service host and the running register client
    public class RegisterStartTests
    {
        [Fact]
        public void TheStartRunsTheRegistersStateOverItsClientInterface()
        {
            var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);

            Assert.Same(client, PosWindowsClient.Instance);
            // The state runs over the client interface the services read (whose PrintHost prints the chits).
            var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
            Assert.Same(PosWindowsClient.ClientInterface, typeof(StateProcessor).GetProperty("State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(processor));
        }
    }
}
