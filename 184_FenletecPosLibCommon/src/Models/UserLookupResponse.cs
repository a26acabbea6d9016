/*
 * Maps a looked-up user's JSON onto identity and contact fields, balance, payment mode and the
 * selections made for the basket. Values are copied as given, with no checks.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class UserLookupResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "balance")]
        public Balance Balance { get; set; }

        [JsonProperty(PropertyName = "payment_mode")]
        public string PaymentMode { get; set; }

        /// <summary>
        /// The tip stays a string, so any numeric parsing is left to the reader.
        /// </summary>
        [JsonProperty(PropertyName = "selected_tip_amount")]
        public string SelectedTipAmount { get; set; }

        [JsonProperty(PropertyName = "selected_card_number")]
        public string SelectedCardNumber { get; set; }

        /// <summary>
        /// Null, not empty, when the key is absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "selected_rewards")]
        public List<Reward> SelectedRewards { get; set; }

        [JsonProperty(PropertyName = "selected_discount_amount")]
        public SelectedDiscountAmount SelectedDiscountAmount { get; set; }
    }
}
