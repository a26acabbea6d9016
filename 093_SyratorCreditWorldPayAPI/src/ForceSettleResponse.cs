/*
 * Wraps a force-settle reply and exposes the OrderId that WorldPay.ForceCapture stores as the
 * transaction's record number.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Credit.WorldPay.API
{
    public class ForceSettleResponse : ResponseBase
    {
        #region Properties

        public string OrderId
        {
            get { return base.GetValue("OrderId"); }
        }

        #endregion

        #region Constructors

        public ForceSettleResponse()
            : base()
        {
        }

        public ForceSettleResponse(string data)
            : base(data)
        {
        }

        #endregion
    }
}
