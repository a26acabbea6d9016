using System;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientServiceProxy;
using Pos.Windows.Connectivity;
using Pos.Windows.Service;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Register.Connectivity
{
    /// <summary>
    /// The register connection's proxy to the in-store POS service, with the register's services
    /// that the connection hands it once created (RegisterClientConnection.CreatePosServiceProxy).
    /// </summary>
    public class RegisterPosServiceProxy : PosServiceProxy
    {
        public Func<IConnectionManager> ConnectionManagerFactory { get; set; }

        public Func<IFeatureFlagValueService> FeatureFlagServiceFactory { get; set; }

        public Func<IHeartbeatService> HeartbeatServiceFactory { get; set; }

        public Func<ITerminalInStoreFrontendService> InStoreFrontendServiceFactory { get; set; }

        protected ILogger<RegisterPosServiceProxy> Logger { get; private set; }

        public void Initialize(ILogger<RegisterPosServiceProxy> logger)
        {
            Logger = logger;
        }
    }
}
