/*
 * Maps one offer record from a JSON response onto typed properties, with RestSharp's DeserializeAs
 * names binding the snake_case keys to these properties.
 */
using System;
using RestSharp.Deserializers;

namespace Pos.Loyalty.Beanstalk.Models
{
    public class Offer
    {
        [DeserializeAs(Name = "members_offer_id")]
        public int MembersOfferId { get; set; }
        
        [DeserializeAs(Name = "offer_code")]
        public string OfferCode { get; set; }

        [DeserializeAs(Name = "msg")]
        public string OfferName { get; set; }

        [DeserializeAs(Name = "start_date")]
        public DateTime StartDate { get; set; }

        [DeserializeAs(Name = "end_date")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Nullable, so it stays null when the response carries no redemption date.
        /// </summary>
        [DeserializeAs(Name = "redeemed_date")]
        public DateTime? RedeemedDate { get; set; }
    }
}
