/*
 * Data shapes that Newtonsoft.Json serializes into the future-order message. FutureOrderInfo holds
 * a comment, optional guest contact, pickup time text and pager number, and Guest nests the two
 * phone formats. Null values on FutureOrderInfo are dropped from the JSON, while a null
 * PhoneNumbers is still written.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;

namespace Syrator.Hardware.External.Models
{
    public class FutureOrderInfo
    {
        [JsonProperty(PropertyName = "Comment", NullValueHandling = NullValueHandling.Ignore)]
        public String Comment { get; set; }

        [JsonProperty(PropertyName = "Guest", NullValueHandling = NullValueHandling.Ignore)]
        public Guest Guest { get; set; }

        [JsonProperty(PropertyName = "PickupTime", NullValueHandling = NullValueHandling.Ignore)]
        public String PickupTime { get; set; }

        [JsonProperty(PropertyName = "PagerID", NullValueHandling = NullValueHandling.Ignore)]
        public int? PagerID { get; set; }
    }

    public class Guest
    {
        /// <summary>
        /// This is a public field rather than a property, so Json.NET still writes it; it reads
        /// None unless set.
        /// </summary>
        public string NotificationType = "None";

        public PhoneNumbers PhoneNumbers { get; set; }
    }

    public class PhoneNumbers
    {
        [JsonProperty(PropertyName = "PhoneNumber")]
        public String PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "PhoneNumberString")]
        public string PhoneNumberString { get; set; }
    }
}
