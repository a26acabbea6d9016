using Pos.State;
using Pos.State.Ordering;

namespace Pos.ExternalPayments
{
    public interface IExternalPaymentProvider
    {
        /// <summary>
        /// Whether an unsolicited scan is supported by the provider.  If true, then the AcceptTransactionDetails
        /// method should be defined.
        /// </summary>
        bool IsUnsolicitedScanSupported { get; }

        /// <summary>
        /// This method will be invoked to determine whether the indicated order can be closed.
        /// </summary>
        /// <param name="order">The order being examined for closure.</param>
        /// <returns>True if the indicated order can be closed.</returns>
        bool CanCloseOrder(Order order);

        /// <summary>
        /// This method will be invoked to determine whether the order can include a refund.
        /// </summary>
        /// <param name="order">The order being considered for refund.</param>
        /// <returns>True if the indicated order can include a refund.</returns>
        bool CanRefund(Order order);

        /// <summary>
        /// This method will be invoked to determine whether the selected discounts can be removed from the indicated order.
        /// </summary>
        /// <param name="order">The order for which to remove the indicated discounts.</param>
        /// <param name="selectedDiscounts">The discounts under consideration for removal.</param>
        /// <returns>True if discounts can be removed.</returns>
        bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts);

        /// <summary>
        /// This method will be invoked to determine whether the indicated order can process a sale.
        /// </summary>
        /// <param name="order">The order being examined.</param>
        /// <returns>True if the indicated order can have a sale processed.</returns>
        bool CanRunSale(Order order);

        /// <summary>
        /// This method will be invoked to determine whether the indicated order can accept a scan.
        /// </summary>
        /// <param name="order">The order being examined.</param>
        /// <returns>True if the indicated order can be scan data not invoked by POS.  If this methot returns
        /// true, then AcceptTransactionDetails should probably be defined and IsUnsolicitedScanSupported
        /// should return true.</returns>
        bool CanAcceptScan(Order order);

        /// <summary>
        /// This method will be invoked to retrieve the discount associated with this external payment.  It is common for
        /// the discount to be equal (and negative) to the amount of the deposit.
        /// </summary>
        /// <param name="order">The order being examined.</param>
        /// <returns>The discount associated with the indicated order, or null if no discount applies.</returns>
        OrderDiscount GetExternalPaymentDiscount(Order order);

        /// <summary>
        /// Maps a processor-specific id to a permission id.
        /// </summary>
        int GetPermissionId(string Id);

        /// <summary>
        /// Implement this method to perform inquiry-capable processors.
        /// </summary>
        /// <param name="order">The order for which to perform the lookup.</param>
        /// <param name="identificationMethod">The means by which the customer provided identification (e.g. swipe).</param>
        /// <param name="customerId">The identifying value (e.g. card number).</param>
        /// <returns>True if order status was changed as a result of this method call.</returns>
        bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId);

        /// <summary>
        /// This method will be invoked when the indicated order is going to be closed.
        /// </summary>
        /// <param name="order">The order being closed.</param>
        /// <param name="tillNumberToUse">For processors that operate more than one till per workstation, this value will indicate
        /// which virtual till ("1" or "2") is to be used.</param>
        bool CloseOrder(Order order, int tillNumberToUse);

        /// <summary>
        /// Returns a nullable result, so callers must handle three outcomes rather than a plain
        /// success flag. calculatedPaymentAmount and paymentId are passed by ref and may be
        /// replaced by the processor, so callers should read them back after the call. reTender is
        /// always assigned, whatever the result.
        /// </summary>
        bool? Sale(ExternalPaymentSaleParameters externalPaymentSaleParameters,
            ref decimal calculatedPaymentAmount, ref int paymentId, out bool reTender);

        /// <summary>
        /// This method will be invoked to process a refund.
        /// </summary>
        /// <param name="payment">The payment for which to process a refund.</param>
        /// <param name="requiresAuthorization">If true, then the refund will require manage approval.</param>
        /// <returns>True on success.</returns>
        bool Refund(ExternalPayment payment, bool requiresAuthorization);

        /// <summary>
        /// Fully refund the external payment.
        /// </summary>
        /// <param name="uuid">The UUID for the external payment returned by {@link WorkstationInfo#newUUID()}</param>
        void Refund(string uuid);

        /// <summary>
        /// This method will be invoked to void a card authorization for a deposit.
        /// </summary>
        /// <param name="payment">The payment for which to perform the voidure.</param>
        /// <param name="tender">The tender associated with this payment.</param>
        /// <param name="tillNumber">The virtual till associated with this tender.</param>
        /// <returns>The void payment amount as result of the void operation, which can be zero if none was performed.</returns>
        IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber);

        /// <summary>
        /// This method is called when we receive notice that a scan record has been logged from the payment processing system.
        /// </summary>
        /// <param name="transactionInfo">Optional information about the transaction.</param>
        /// <param name="order">The POS order to apply the scanned data to.</param>
        /// <param name="requestedAmount">Optional amount the guest expects to pay.</param>
        /// <returns></returns>
        SaleResult Sale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount);

        /// <summary>
        /// This method is called when we receive notice that a web record has been logged from the payment processing system.
        /// </summary>
        /// <param name="transactionInfo">Optional information about the transaction.</param>
        /// <param name="order">The POS order to apply the scanned data to.</param>
        /// <param name="requestedAmount">Optional amount the guest expects to pay.</param>
        /// <returns></returns>
        WebSaleResult WebSale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount);
    }
}
