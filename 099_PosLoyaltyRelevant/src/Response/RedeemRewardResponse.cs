using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using Pos.Loyalty.Relevant.Entity;


namespace Pos.Loyalty.Relevant.Response
{
    /// <summary>
    /// A non-zero ResponseCode makes redemption throw with PosMessage. When DiscountItems is
    /// non-null, discounts go to items; otherwise Discount applies to the whole check.
    /// </summary>
    public class RedeemRewardResponse
    {
        /// <summary>
        /// status of processing: success / fail
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// Id of transaction in case of request type = 1, for void request should be same as in unvoid request
        /// </summary>
        [DeserializeAs(Name = "transaction_id")]
        public int? TransactionId { get; set; }

        /// <summary>
        /// code of transaction state:
        /// 0 - ok
        /// 1 - exception
        /// 2 - security error
        /// 3 - error without any notation
        /// 4 - error to show notation line
        /// 5 - error to show notation and description line
        /// </summary>
        [DeserializeAs(Name = "response_code")]
        public int ResponseCode { get; set; }
       /// <summary>
       /// message for cashier, dislay this message if its not null or void字符串.
       /// also need to display additional message:
       /// if we get "I don't want my reward before" followed description "Check Discount: {0}" then we must show this info to user
       /// and reward don't applied.
       /// </summary>
       [DeserializeAs(Name = "POS_message")]
       public string PosMessage { get; set; }
       /// <summary>
       /// Summary discount on check
       /// </summary>
        public decimal? Discount { get; set; }
       /// <summary>
       /// Summary discounts on items in case of discounts before payment 
       /// </summary>
       [DeserializeAs(Name = "discount_items")]
        public List<DiscountItem> DiscountItems { get; set; }
        /// <summary>
        /// if not null - need to apply discount as tender in CMS
        /// </summary>
        [DeserializeAs(Name = "tender_id")]
        public int? TenderId { get; set; }
        /// <summary>
        /// Void reward in case of request type = 2
        /// </summary>
        [DeserializeAs(Name = "discount_voided")]
        public decimal? DiscountVoided { get; set; }
 }
}
