/*
 * Reads the fields of a sale result by key through the base class's GetValue, parsing the amount
 * fields again on each access.
 */
using Syrator.Payment.WorldPay;
using System;

namespace Syrator.Credit.WorldPay.API
{
    public class SaleResponse : ResponseBase
    {
        public SaleResponse()
        {
        }

        public SaleResponse(string data) : base(data)
        {
        }

        public string ApprovalCode => GetValue("ApprovalCode");

        /// <summary>
        /// Decimal.Parse throws when the value is null, empty or not numeric. OriginalAmount and
        /// RemainderAmount behave the same way.
        /// </summary>
        public decimal AuthAmount => Decimal.Parse(GetValue("AuthAmount"));

        public string AVSResponse => GetValue("AVSResponse");

        /// <summary>
        /// Returns 0.0 if the card balance cannot be parsed.
        /// </summary>
        public decimal Balance => Decimal.TryParse(GetValue("CardBal"), out decimal balance) ? balance : 0.0M;

        public string CVV2Response => GetValue("CVV2Response");

        public string OrderId => GetValue("OrderId");

        /// <summary>
        /// Checks only that CardBal is present, not that it parses, so Balance can still be 0.0
        /// when this is true.
        /// </summary>
        public bool IsBalanceValid => !string.IsNullOrEmpty(GetValue("CardBal"));

        public decimal OriginalAmount => Decimal.Parse(GetValue("OriginalAmount"));

        public string PartialAuthIndicator => GetValue("PartialAuthIndicator");

        public decimal RemainderAmount => Decimal.Parse(GetValue("RemainderAmount"));
    }
}
