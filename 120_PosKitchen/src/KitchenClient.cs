using System;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Kitchen.Interfaces;
using Pos.State.Processing;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Service;
using Pos.Windows.Utilities;

namespace Pos.Kitchen
{
    /// <summary>
    /// The kitchen display's client: a POS terminal client of the kitchen type whose settings are
    /// Kitchen.cfg.
    /// </summary>
    public class KitchenClient : PosWindowsClient, IKitchenClient
    {
        public KitchenClient(Guid id, string name, IApplicationUtility applicationUtility, IBaseConnectivityModel connectivityViewModel, ILoggerFactory loggerFactory, IClientInterface clientInterface)
            : base(id, name, TerminalType.Kitchen, applicationUtility, connectivityViewModel, loggerFactory, clientInterface)
        {
        }

        /// <summary>
        /// Null when the running client is not the kitchen's.
        /// </summary>
        public new static KitchenClient Instance => PosWindowsClient.Instance as KitchenClient;

        public new KitchenClientSettings Settings => (KitchenClientSettings)base.Settings;

        /// <summary>
        /// The kitchen's client, as its start creates it, over a new client interface, which holds
        /// the terminal's state, with the state processor that runs that state, registered where the
        /// connection's event processor resolves it.
        /// </summary>
        public static KitchenClient Create(IApplicationUtility applicationUtility, IBaseConnectivityModel connectivityModel, ILoggerFactory loggerFactory)
        {
            // The terminal's location is its Kitchen.cfg's: its requests carry it, and its state
            // applies only that location's events.
            var state = new ClientInterface { LocationId = ConfigurationsProvider<KitchenClientSettings>.Instance.Load()?.LocationId ?? Guid.Empty };
            var client = new KitchenClient(ClientId.Kitchen, "Kitchen", applicationUtility, connectivityModel, loggerFactory, state);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => loggerFactory),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return client;
        }

        /// <summary>
        /// The kitchen's connection to the service host, of the type the register's client gets; the
        /// services it hands its session are resolved when asked for, once the start has registered them.
        /// </summary>
        protected override Syrator.Foundation.Clients.ClientConnection CreateConnection(Syrator.Foundation.ConnectionSettings settings, Guid groupId)
        {
            var services = Syrator.Services.ServiceProvider.Instance;
            return new PosWindowsClientConnection(GetLoggerFactory(), settings, false, groupId, this,
                () => services.ResolveInstance<ITerminalStatusService>(),
                () => services.ResolveInstance<ITerminalRoleAssignmentService>(),
                () => new InterprocessCommunicator(GetLoggerFactory().CreateLogger<InterprocessCommunicator>()),
                ClientInstanceId);
        }

        protected override Syrator.Foundation.Settings LoadSettings()
        {
            return ConfigurationsProvider<KitchenClientSettings>.Instance.Load();
        }
    }
}
