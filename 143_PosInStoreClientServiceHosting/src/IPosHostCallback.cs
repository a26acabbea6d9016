using System;
using Syrator.Foundation.HostService;
using InStoreFrontendService.TerminalClient;
using Pos.Global.Settings;
using Pos.Register.Data;
using Pos.Settings;
using Pos.State;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// Provides callback from the POS Host back to this class to request certain data and operations
    /// </summary>
    public interface IPosHostCallback
    {
        void DisconnectClient(Guid clientId, ClientDisconnectReason reason);
        /// <summary>
        /// loadStateIfNotInCache lets a caller skip loading state that is not already cached.
        /// </summary>
        DataSet GetCurrentState(Guid locationId, bool loadStateIfNotInCache = true);
        /// <summary>
        /// Settings are requested by version, so callers need the version they want.
        /// </summary>
        GlobalSettings GetGlobalSettings(int version);
        bool IsConnectedToDataCenter();
        ILocationSettings GetSettings(Guid locationId);
        /// <summary>
        /// The store's future-dated orders as the host keeps them; null where it keeps none.
        /// </summary>
        IFutureDateOrderRepository FutureDateOrders { get; }
        /// <summary>
        /// The in-store frontend service (customers, loyalty, order history); null while there is none.
        /// </summary>
        ITerminalInStoreFrontendService GetInStoreFrontendService();
        /// <summary>
        /// The group's settings for a terminal holding the version given; null while the host has none.
        /// </summary>
        Pos.InStoreClientService.Data.GroupSettings GetGroupSettings(int version);
        /// <summary>
        /// The host's own authorization token at the in-store frontend service, for a terminal whose
        /// own sign-in failed; null or empty while it has none.
        /// </summary>
        string GetFrontendServiceSecurityToken();
    }
}
