using Pos;
using Pos.State;
using Pos.State.Ordering;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// The register's access to the external payment provider (e.g. a mobile wallet) that
    /// ExternalPaymentService loads: whether it takes over an order's sale, close, refund and
    /// discount changes, customer look-up by scan, and the reversal of its deposits.
    /// </summary>
    public interface IExternalPaymentService
    {
        bool IsInitialized { get; }
        bool IsUnsolicitedScanSupported { get; }

        void Initialize();

        bool CanAcceptScan(Order order);

        bool CanCloseOrder(Order order);

        bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts);

        bool CanRunSale(Order order);

        bool CloseOrder(Order order, int tillNumberToUse);

        bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId);

        bool Refund(ExternalPayment payment, bool requiresAuthorization);

        IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber);
    }
}
