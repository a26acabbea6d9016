using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Entity;

namespace Pos.Loyalty.FENVIVIA.Request
{
    /// <summary>
    /// The order closed (sent as the LoyaltyMessages root element): the service records the points
    /// redeemed and earned.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "LoyaltyMessages")]
    public class FenviviaTransactionCompleteRequest : FenviviaRequestWithItems
    {
        /// <summary>
        /// ctor is required for serializing
        /// </summary>
        public FenviviaTransactionCompleteRequest()
        {
        }

        public FenviviaTransactionCompleteRequest(
            string orderId,
            string retailerId,
            string storeId,
            long posId,
            long cashierId,
            string transactionId,
            string cardId,
            List<FenviviaOrderItem> orderItems,
            decimal redeemAmount,
            DateTime transactionDate,
            List<CoreTender> tenders,
            decimal orderTotal) : base(orderId, retailerId, storeId, posId, cashierId, transactionId, cardId, orderItems, redeemAmount,
                transactionDate, tenders, orderTotal, TransactionCompleteType)
        {
        }
    }
}
