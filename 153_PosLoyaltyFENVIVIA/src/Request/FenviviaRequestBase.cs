/*
 * Base for outgoing request messages. It holds the identifiers and timestamp that XmlSerializer
 * writes as root attributes.
 */
using System;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Request
{
    [Serializable]
    public abstract class FenviviaRequestBase
    {
        protected FenviviaRequestBase()
        {
        }

        protected FenviviaRequestBase(
            string orderId,
            string retailerId,
            string storeId,
            long posId,
            long cashierId,
            string transactionId, 
            DateTime transactionDate)
        {
            OrderId = orderId;
            RetailerId = retailerId;
            StoreId = storeId;
            PosId = posId;
            CashierId = cashierId;
            TransactionId = transactionId;

            // Only this constructor sets CheckoutType and LanguageId to 1; the parameterless one
            // leaves both at the int default of 0.
            CheckoutType = 1;
            LanguageId = 1;
            // The quoted separators stay literal regardless of culture, giving a 24-hour timestamp
            // with seconds and no fraction or offset.
            DateTime = transactionDate.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");   
        }

        /// <summary>
        /// OrderId is kept on the object for local use but is never written to the XML.
        /// </summary>
        [XmlIgnore]
        public string OrderId { get; set; }

        [XmlAttribute(AttributeName = "RetailerID")]
        public string RetailerId { get; set; }

        [XmlAttribute(AttributeName = "StoreID")]
        public string StoreId { get; set; }

        [XmlAttribute(AttributeName = "PosID")]
        public long PosId { get; set; }

        [XmlAttribute(AttributeName = "CashierID")]
        public long CashierId { get; set; }

        [XmlAttribute(AttributeName = "TransactionID")]
        public string TransactionId { get; set; }

        [XmlAttribute(AttributeName = "DateTime")]
        public string DateTime { get; set; }

        [XmlAttribute(AttributeName = "CheckoutType")]
        public int CheckoutType { get; set; }

        [XmlAttribute(AttributeName = "LanguageID")]
        public int LanguageId { get; set; }
    }
}
