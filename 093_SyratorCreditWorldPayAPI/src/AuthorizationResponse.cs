/*
 * Exposes an authorization reply as typed properties, each read on demand through the base class's
 * GetValue by field name. String fields come back as given. AuthAmount, OriginalAmount and
 * RemainderAmount use decimal.Parse and throw when their value is not a number. Balance instead
 * falls back to zero.
 */
namespace Syrator.Credit.WorldPay.API
{
    using Syrator.Payment.WorldPay;

    public class AuthorizationResponse : ResponseBase
    {
        #region Properties

        public string ApprovalCode
        {
            get { return base.GetValue("ApprovalCode"); }
        }

        public decimal AuthAmount
        {
            get { return decimal.Parse(base.GetValue("AuthAmount"), System.Globalization.CultureInfo.InvariantCulture); }

        }

        public string AVSResponse
        {
            get { return base.GetValue("AVSResponse"); }
        }

        /// <summary>
        /// TryParse means an empty or malformed CardBal yields 0 instead of an exception; use
        /// IsBalanceValid to tell a real zero from no balance.
        /// </summary>
        public decimal Balance => decimal.TryParse(base.GetValue("CardBal"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var result) ? result : 0.0m;

        public string CVV2Response
        {
            get { return base.GetValue("CVV2Response"); }
        }

        /// <summary>
        /// True whenever CardBal is non-empty, even if Balance could not parse it and reported 0.
        /// For example, "25.00" gives true here and 25.00 from Balance.
        /// </summary>
        public bool IsBalanceValid => !string.IsNullOrEmpty(base.GetValue("CardBal"));

        public string OrderId
        {
            get { return base.GetValue("OrderId"); }
        }

        public decimal OriginalAmount
        {
            get { return decimal.Parse(base.GetValue("OriginalAmount"), System.Globalization.CultureInfo.InvariantCulture); }
        }

        public string PartialAuthIndicator
        {
            get { return base.GetValue("PartialAuthIndicator"); }
        }

        public decimal RemainderAmount
        {
            get { return decimal.Parse(base.GetValue("RemainderAmount"), System.Globalization.CultureInfo.InvariantCulture); }
        }

        #endregion

        #region Constructors

        public AuthorizationResponse()
            : base()
        {
        }

        public AuthorizationResponse(string data)
            : base(data)
        {
        }

        #endregion
    }
}
