/*
 * Check detail result that adds a string-keyed map of orders. The constructor starts the map
 * empty, so it can be added to without a null check, and the error message defaults to null.
 */
using System.Collections.Generic;
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;
using Pos.State;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class GetCheckDetailResult : BaseResult
    {
        #region  Constructors
        public Dictionary<string, Order> MatchingOrders { get; set; }
        public GetCheckDetailResult(PaymentDeviceListenerResultCode resultCode, string errorMessage = null)
            : base(resultCode, errorMessage)
        {
            MatchingOrders = new Dictionary<string, Order>();
        }

        #endregion
    }
}
