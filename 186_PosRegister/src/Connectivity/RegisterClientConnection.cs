using System;
using Syrator.Core;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Foundation;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Services;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Service;

namespace Pos.Register.Connectivity
{
    /// <summary>
    /// A custom client connection for the the CLIENT.
    /// </summary>
    public class RegisterClientConnection : PosWindowsClientConnection
    {
        /// <summary>
        /// Instance of IConnectionManager.
        /// </summary>
        private readonly Func<IConnectionManager> _ConnectionManagerFactory;

        /// <summary>
        /// Instance of IHeartbeatService.
        /// </summary>
        private readonly Func<IHeartbeatService> _HeartbeatServiceFactory;

        /// <summary>
        /// Instance of IFeatureFlagValueService
        /// </summary>
        private readonly Func<IFeatureFlagValueService> _FeatureFlagServiceFactory;

        /// <summary>
        /// Instance of InStoreFrontendService.ITerminalInStoreFrontendService.
        /// </summary>
        private readonly Func<ITerminalInStoreFrontendService> _InStoreFrontendServiceFactory;

        /// <summary>
        /// The logger factory used to create loggers.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterClientConnection" /> class.
        /// </summary>
        /// <param name="loggerFactory">A logger factory used to create new loggers.</param>
        /// <param name="settings">Connection settings.</param>
        /// <param name="useVirtual">Determines whether or not virtual should be used.</param>
        /// <param name="groupId">The device group ID.</param>
        /// <param name="posWindowsClient">The Windows Client.</param>
        /// <param name="terminalStatusServiceFactory">The terminal status service factory.</param>
        /// <param name="featureFlagServiceFactory">The feature flag service factory service.</param>
        /// <param name="connectionManagerFactory">The connection manager service factory.</param>
        /// <param name="inStoreFrontendServiceFactory">The In-Store Frontend service factory service.</param>
        /// <param name="terminalRoleAssignmentServiceFactory">The terminal role assignment</param>
        /// <param name="heartbeatServiceFactory">The heart beat service factory service.</param>
        /// <param name="interProcessCommunicatorFactory">The interprocess communication service factory</param>
        /// <param name="clientInstanceId">The unique instance id of the client.</param>
        public RegisterClientConnection(ILoggerFactory loggerFactory, ConnectionSettings settings, bool useVirtual, Guid groupId, IPosWindowsClient posWindowsClient, Func<ITerminalStatusService> terminalStatusServiceFactory, Func<IFeatureFlagValueService> featureFlagServiceFactory, Func<IConnectionManager> connectionManagerFactory, Func<ITerminalInStoreFrontendService> inStoreFrontendServiceFactory, Func<ITerminalRoleAssignmentService> terminalRoleAssignmentServiceFactory, Func<IHeartbeatService> heartbeatServiceFactory, Func<IInterprocessService> interProcessCommunicatorFactory, Guid clientInstanceId)
            : base(loggerFactory, settings, useVirtual, groupId, posWindowsClient, terminalStatusServiceFactory, terminalRoleAssignmentServiceFactory, interProcessCommunicatorFactory, clientInstanceId)
        {
            _FeatureFlagServiceFactory = featureFlagServiceFactory;
            _ConnectionManagerFactory = connectionManagerFactory;
            _InStoreFrontendServiceFactory = inStoreFrontendServiceFactory;
            _HeartbeatServiceFactory = heartbeatServiceFactory;
            // Only the logger factory is checked; the service factories are stored as given and
            // may be null.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        /// <inheritdoc />
        protected override void CreatePosServiceProxy()
        {
            // The proxy is initialized with its logger before it is published through PosService,
            // and the service factories are assigned after that.
            RegisterPosServiceProxy posServiceProxy = CreateProxy<RegisterPosServiceProxy>();
            posServiceProxy.Initialize(_loggerFactory.CreateLogger<RegisterPosServiceProxy>());
            PosService = posServiceProxy;
            ((RegisterPosServiceProxy)PosService).InStoreFrontendServiceFactory = _InStoreFrontendServiceFactory;
            ((RegisterPosServiceProxy)PosService).FeatureFlagServiceFactory = _FeatureFlagServiceFactory;
            ((RegisterPosServiceProxy)PosService).ConnectionManagerFactory = _ConnectionManagerFactory;
            ((RegisterPosServiceProxy)PosService).HeartbeatServiceFactory = _HeartbeatServiceFactory;
        }

        protected override void MakeRequest(Action requestAction)
        {
            // The connection that was in effect on entry is kept so nested or concurrent requests
            // through another connection get it back afterwards.
            PosWindowsClientConnection oldConnection = ClientInterface.ConnectionOverride;

            // While the request runs, ClientInterface routes through this connection instead of
            // whichever one was set before.
            ClientInterface.ConnectionOverride = this;

            try
            {
                base.MakeRequest(requestAction);
            }
            finally
            {
                // Restored in finally so an exception from the request never leaves this
                // connection installed as the override.
                ClientInterface.ConnectionOverride = oldConnection;
            }
        }

        /// <summary>
        /// Requests may go to the in-store frontend only when the terminal is not running in
        /// virtual mode.
        /// </summary>
        public override bool CanRouteRequestsToInStoreFrontendService => !UseVirtual;

        protected override void Dispose(bool disposing)
        {
            // The proxy is created only in CreatePosServiceProxy, so it can still be null here;
            // setting it to null afterwards makes a second Dispose skip it.
            if (PosService != null)
            {
                PosService.Dispose();
                PosService = null;
            }

            // Always passes true to the base, even when called with disposing false, so the base
            // runs its managed cleanup on both paths.
            base.Dispose(true);
        }
    }
}
