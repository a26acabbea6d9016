using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Entity;

namespace Pos.Loyalty.FENVIVIA.Request
{
    /// <summary>
    /// A LoyaltyMessages request about an order: one TransactionRequest of the given type with the
    /// order's items, tenders, total, the member card and the points to redeem.
    /// </summary>
    [Serializable]
    public abstract class FenviviaRequestWithItems : FenviviaRequestBase
    {
        /// <summary>Balances and promotions of the member for the order; nothing is recorded.</summary>
        public const int BalanceInquiryType = 1;

        /// <summary>The order priced with the redemption asked for; nothing is recorded.</summary>
        public const int TransactionType = 2;

        /// <summary>The order closed: the points redeemed and earned are recorded.</summary>
        public const int TransactionCompleteType = 3;

        /// <summary>
        /// XmlSerializer requires a parameterless constructor.
        /// </summary>
        protected FenviviaRequestWithItems()
        {
        }

        /// <summary>
        /// The redeem amount is sent in points (hundredths): 5.00 redeems 500 points of the points
        /// account; nothing is asked to be redeemed for zero. Tenders may be null.
        /// </summary>
        protected FenviviaRequestWithItems(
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
            decimal orderTotal,
            int requestType = BalanceInquiryType) : base(orderId, retailerId, storeId, posId, cashierId, transactionId, transactionDate)
        {
            var items = orderItems ?? new List<FenviviaOrderItem>();
            var request = new StandardTransactionCoreRequest
            {
                Items = items.Select(i => new CoreItem { ItemCode = i.ItemCode.ToString(), RetailPrice = i.Price }).ToList(),
                Tenders = tenders,
                MemberCard = new MemberCard(cardId, 1),
                Total = new Total { TotalAmount = orderTotal, TotalNumberOfItems = items.Count },
                GetMemberAccountsMovements = 1
            };
            if (redeemAmount > decimal.Zero)
            {
                request.UpdateMemberAccounts = new List<UpdateMemberAccount>
                {
                    new UpdateMemberAccount
                    {
                        Id = FenviviaConstants.BalanceInquiryPointsMemberId,
                        RedeemValue = (int)Math.Round(redeemAmount * 100)
                    }
                };
            }

            TransactionRequests = new StandardTransactionRequests
            {
                TransactionRequest = new StandardTransactionRequest { Type = requestType, Request = request }
            };
        }

        [XmlElement(ElementName = "TransactionRequests")]
        public StandardTransactionRequests TransactionRequests { get; set; }
    }
}
