using InStoreFrontendService.TerminalClient;
using Pos.Register.Data;
using Pos.Windows.Service;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// What the POS service's customer, loyalty and future-order requests reach through the register, and its request processor for the register's in-store API.
    /// </summary>
    public partial class PosServiceSurrogate : Pos.Register.Service.IRequestProcessorFactory
    {
        /// <summary>
        /// The store's future-dated orders, kept in the register's PosRegister.db.
        /// </summary>
        public IFutureDateOrderRepository FutureDateOrders { get; set; }

        /// <summary>
        /// The register's in-store frontend service, as its session gives it; null until then.
        /// </summary>
        public ITerminalInStoreFrontendService GetInStoreFrontendService()
        {
            return Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>()?.CreateService();
        }

        /// <summary>
        /// The request processor over the store's state that this POS service's requests go
        /// through: the register's in-store API hands its orders to it.
        /// </summary>
        public Pos.InStoreClientService.Hosting.RequestProcessor CreateRequestProcessor() => RequestProcessor;
    }
}
