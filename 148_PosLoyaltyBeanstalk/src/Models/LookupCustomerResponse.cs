using Pos.Loyalty.Beanstalk.Response;
using RestSharp.Deserializers;
using System.Collections.Generic;


namespace Pos.Loyalty.Beanstalk.Models
{
    /// <summary>
    /// These fields map from lowercase JSON names, while the inherited status fields use uppercase
    /// names such as SUCCESS and ERROR. When fields are absent, numeric values stay 0 and Offers
    /// stays null.
    /// </summary>
    public class LookupCustomerResponse : BeanstalkLoyaltyResponse
    {
        /// <summary>
        /// First name of the Account Holder
        /// </summary>
        [DeserializeAs(Name = "first_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// Last Name of the Account Holder
        /// </summary>
        [DeserializeAs(Name = "last_name")]
        public string LastName { get; set; }

        /// <summary>
        /// Unique identifying name/number of the Account
        /// </summary>
        [DeserializeAs(Name = "member_id")]
        public int MemberId { get; set; }

        /// <summary>
        /// Available offers for the Account
        /// </summary>
        [DeserializeAs(Name = "offers")]
        public List<Offer> Offers { get; set; }

        /// <summary>
        /// Current point balance of the Account
        /// </summary>
        [DeserializeAs(Name = "points")]
        public int PointsBalance { get; set; }

        /// <summary>
        /// Number of points needed to obtain a free item
        /// </summary>
        [DeserializeAs(Name = "points_to_go")]
        public int PointsToGo { get; set; }
    }
}
