/*
 * Customer profile returned by IFenletecClient.CreateUser, LookupUser and SignupUser. It holds
 * names, contact details, balance, rewards and the ids of a selected redeemable, reward or gift
 * card, and UserTitle derives a display label from whichever identifying field is filled.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class UserInfoResponse
    {
        /// <summary>
        /// Balance and Rewards have no JsonProperty, so they bind by property name, which is
        /// matched without regard to case when reading.
        /// </summary>
        public UserBalance Balance { get; set; }

        /// <summary>
        /// Email, PhoneNumber and the selected ids are omitted from serialized output when null.
        /// </summary>
        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "payment_mode")]
        public string PaymentMode { get; set; }

        [JsonProperty(PropertyName = "phone", NullValueHandling = NullValueHandling.Ignore)]
        public string PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "selected_redeemable_id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelectedRedeemableId { get; set; }

        public List<Reward> Rewards { get; set; }

        [JsonProperty(PropertyName = "selected_card_number", NullValueHandling = NullValueHandling.Ignore)]
        public string SelectedGiftCardNumber { get; set; }

        [JsonProperty(PropertyName = "selected_reward_id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelectedRewardId { get; set; }

        [JsonProperty(PropertyName = "user_digest")]
        public string UserDigest { get; set; }

        /// <summary>
        /// Picks the first usable label in this order: names, email, phone, gift card number, then
        /// a positive Id; with none of them it returns an empty string. For FirstName "  " and
        /// LastName "Lee", the name test passes on LastName, the join gives "   Lee", and Trim
        /// leaves "Lee".
        /// </summary>
        [JsonIgnore]
        public string UserTitle
        {
            get
            {
                var userTitle = string.Empty;

                if (string.IsNullOrWhiteSpace(this.FirstName) == false ||
                    string.IsNullOrWhiteSpace(this.LastName) == false)
                {
                    userTitle = (this.FirstName + " " + this.LastName).Trim();
                }
                else if (string.IsNullOrWhiteSpace(this.Email) == false)
                {
                    userTitle = this.Email;
                }
                else if (string.IsNullOrWhiteSpace(this.PhoneNumber) == false)
                {
                    userTitle = this.PhoneNumber;
                }
                else if (string.IsNullOrWhiteSpace(this.SelectedGiftCardNumber) == false)
                {
                    userTitle = this.SelectedGiftCardNumber;
                }
                else if (this.Id > 0)
                {
                    userTitle = this.Id.ToString();
                }

                return userTitle;
            }
        }

        /// <summary>
        /// Starting with an empty UserBalance keeps Balance non-null when a reply has no balance
        /// field.
        /// </summary>
        public UserInfoResponse()
        {
            this.Balance = new UserBalance();
        }
    }
}
