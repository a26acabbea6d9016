/*
 * Builds the pairs for cancelling an earlier authorization: the base pairs, plus a two-decimal
 * invariant Amount and the OrderId that identifies the authorization.
 */
using System;

namespace Syrator.Credit.WorldPay.API
{
    using Syrator.Payment.WorldPay;

    internal class CancelAuthorizationRequest : ServiceRequestBase
    {
        #region Properties

        public decimal Amount { get; set; }
        
        public string OrderId { get; set; }
        
        #endregion

        public override NameValuePairs CreateNameValuePairs()
        {
            var nameValuePairs = base.CreateNameValuePairs();

            nameValuePairs.Add("Amount", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", this.Amount));
            // OrderId is added even when null; WorldPay.CancelAuthorization fills it from the
            // stored RecordNumber.
            nameValuePairs.Add("OrderId", this.OrderId);

            return nameValuePairs;
        }
    }
}
