using System;
using Microsoft.Extensions.Logging;
using Syrator.Foundation;
using Syrator.Foundation.Clients;
using Syrator.Foundation.Connections;

namespace Pos.InStoreClientServiceProxy
{
    /// <summary>
    /// A client connection to the in-store POS service: it creates the PosServiceProxy the
    /// terminal's requests and event subscriptions go through.
    /// </summary>
    public class PosServiceClientConnection : ClientConnection
    {
        public PosServiceClientConnection(ILoggerFactory loggerFactory, ConnectionSettings connectionSettings, bool isVirtual, Guid groupId, Guid clientInstanceId)
            : base(loggerFactory, connectionSettings, isVirtual, groupId, clientInstanceId)
        {
        }

        public PosServiceProxy PosService { get; protected set; }

        protected override void CreateProxies()
        {
            base.CreateProxies();
            CreatePosServiceProxy();
        }

        /// <summary>
        /// Creates the proxy to the POS service (a terminal's connection may create its own kind).
        /// </summary>
        protected virtual void CreatePosServiceProxy()
        {
            PosService = CreateProxy<PosServiceProxy>();
        }

        /// <summary>
        /// Drops the connection after a failed request or handshake.
        /// </summary>
        public void Disconnect()
        {
            Disconnect(DisconnectReason.ConnectionFailure);
        }
    }
}
