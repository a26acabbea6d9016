using System;
using System.Globalization;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Entity;
using Pos.State;

namespace Pos.Loyalty.FENVIVIA.Request
{
    /// <summary>
    /// Voids the transaction an order was closed with (sent as the LoyaltyMessages root element).
    /// The original store, POS and date are the ones the provider saved on the order with its last
    /// transaction request.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "LoyaltyMessages")]
    public class FenviviaVoidTransactionRequest : VoidLoyaltyMessages
    {
        public const int VoidType = 4;

        /// <summary>
        /// ctor is required for serializing
        /// </summary>
        public FenviviaVoidTransactionRequest()
        {
        }

        public FenviviaVoidTransactionRequest(
            Order order,
            string retailerId,
            string storeId,
            long posId,
            long cashierId,
            string transactionId,
            DateTime transactionDate)
        {
            OrderId = order.Id.ToString();
            RetailerId = retailerId;
            StoreId = storeId;
            PosId = posId;
            CashierId = cashierId;
            TransactionId = transactionId;
            // The same fixed values and date format as FenviviaRequestBase's constructor.
            CheckoutType = 1;
            LanguageId = 1;
            DateTime = transactionDate.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");

            var originalStoreId = GetOrderValue(order, FenviviaField.OriginalStoreId) ?? storeId;
            var originalPosId = GetOrderValue(order, FenviviaField.OriginalPosId);
            var originalDate = GetOrderValue(order, FenviviaField.TransactionDate);
            var voidTransaction = new VoidTransaction(
                int.Parse(originalStoreId, CultureInfo.InvariantCulture),
                originalDate == null ? transactionDate : System.DateTime.Parse(originalDate, CultureInfo.CurrentCulture),
                int.Parse(transactionId, CultureInfo.InvariantCulture),
                originalPosId == null ? (int)posId : int.Parse(originalPosId, CultureInfo.CurrentCulture));

            TransactionRequests = new VoidTransactionRequests
            {
                TransactionRequest = new VoidTransactionRequest
                {
                    Type = VoidType,
                    Request = new VoidTransactionCoreRequest { VoidTransaction = voidTransaction }
                }
            };
        }

        /// <summary>
        /// A value the provider saved on the order under its FENVIVIA_ field name, or null.
        /// </summary>
        private static string GetOrderValue(Order order, FenviviaField field)
        {
            var value = order.GetAdditionalDataValue(FenviviaConstants.FenviviaPrefix + "_" + field);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
