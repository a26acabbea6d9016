/*
 * Builds a balance-inquiry request from order, store, terminal and card details plus the order's
 * items, and turns it into XML under a LoyaltyMessages root. The parameterless constructor exists
 * only for the serializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Entity;
using Pos.Loyalty.FENVIVIA.Helpers;

namespace Pos.Loyalty.FENVIVIA.Request
{
    [Serializable]
    [XmlRoot(ElementName = "LoyaltyMessages")]
    public class FenviviaBalanceInquiryRequest : FenviviaRequestWithItems
    {
        /// <summary>
        /// ctor is required for serializing
        /// </summary>
        public FenviviaBalanceInquiryRequest()
        {
        }

        /// <summary>
        /// Passes a fixed 0.00 and a null to the base for the two values an inquiry does not
        /// supply.
        /// </summary>
        public FenviviaBalanceInquiryRequest(
            string orderId,
            string retailerId,
            string storeId,
            long posId,
            long cashierId,
            string transactionId,
            string cardId,
            List<FenviviaOrderItem> orderItems,
            DateTime transactionDate,
            decimal orderTotal) : base(orderId, retailerId, storeId, posId, cashierId, transactionId, cardId, orderItems, 0.00M,
                transactionDate, null, orderTotal)
        {
        }

        /// <summary>
        /// Produces XML with no declaration header by using the SerializeWithoutDeclaration helper.
        /// </summary>
        public string ToXmlString()
        {
            return this.SerializeWithoutDeclaration();
        }
    }
}
