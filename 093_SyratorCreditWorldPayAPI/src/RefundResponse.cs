/*
 * Wraps a refund reply; OrderId is the only field it reads, and WorldPay.Refund stores it as
 * RecordNumber.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Credit.WorldPay.API
{
    public class RefundResponse : ResponseBase
    {
        #region Properties

        public string OrderId
        {
            get { return base.GetValue("OrderId"); }
        }

        #endregion

        #region Constructors

        public RefundResponse()
            : base()
        {
        }

        public RefundResponse(string data)
            : base(data)
        {
        }

        #endregion
    }
}
