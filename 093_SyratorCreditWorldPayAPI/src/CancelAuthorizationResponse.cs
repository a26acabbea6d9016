/*
 * Holds the reply to a cancel request and adds no fields beyond what ResponseBase exposes.
 */
namespace Syrator.Credit.WorldPay.API
{
    public class CancelAuthorizationResponse : Syrator.Payment.WorldPay.ResponseBase
    {
        #region Constructors

        public CancelAuthorizationResponse(string data)
            : base(data)
        {
        }

        #endregion
    }
}
