/*
 * Request models that Newtonsoft.Json turns into snake_case JSON bodies for user lookup, creation
 * and unlocking, discount basket changes and redemption voids. Each JsonProperty attribute fixes
 * the wire name, so a C# property can be renamed without changing the JSON key. Properties marked
 * NullValueHandling.Ignore are left out of the JSON when null, so a caller can send only the
 * identifiers it has. Properties without that setting are written as null unless serializer
 * settings say otherwise. UserUnlockRequest can also be filled from a string dictionary keyed by
 * the same wire names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fenletec.PosLib.Common.Models
{
    public class RemoveItemsFromDiscountBasketRequest
    {
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        /// <summary>
        /// Sent as a JSON array of numbers; a null list is written as null, not as an empty array,
        /// unless serializer settings say otherwise.
        /// </summary>
        [JsonProperty(PropertyName = "discount_basket_item_ids")]
        public List<int> DiscountBasketItemIds { get; set; }

        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }
    /// <summary>
    /// Adds no members, so it serializes exactly like CheckinRequest and only gives that shape its
    /// own type name.
    /// </summary>
    public class TransactionRequest : CheckinRequest
    {
    }

    public class UnlockBasketRequest
    {
        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("external_uid")]
        public string ExternalUid { get; set; }
    }

    public class UserCreateRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }

        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "user_as_qrcode")]
        public string UserAsQRCode { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// The attribute, not the C# spelling, decides the key: Lastname goes out as last_name, and
        /// Addressline below goes out as address_line1.
        /// </summary>
        [JsonProperty(PropertyName = "last_name")]
        public string Lastname { get; set; }

        [JsonProperty(PropertyName = "user_token")]
        public string UserToken { get; set; }

        [JsonProperty(PropertyName = "birthday")]
        public string Birthday { get; set; }

        [JsonProperty(PropertyName = "address_line1")]
        public string Addressline { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }
    }

    public class UserFindRequest
    {
        /// <summary>
        /// LookupField is a non-nullable enum, so it is never null and NullValueHandling.Ignore
        /// never drops it; an unset value is still sent as the enum's default.
        /// </summary>
        [JsonProperty(PropertyName = "lookup_field", NullValueHandling = NullValueHandling.Ignore)]
        public Enums.LookupField LookupField { get; set; }

        [JsonProperty(PropertyName = "lookup_value", NullValueHandling = NullValueHandling.Ignore)]
        public string LookupValue { get; set; }

        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }

    public class UserLookupRequest
    {
        /// <summary>
        /// Every member ignores nulls, so a lookup with only Phone set serializes to a body with
        /// just the phone key.
        /// </summary>
        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "card_number", NullValueHandling = NullValueHandling.Ignore)]
        public string CardNumber { get; set; }

        [JsonProperty(PropertyName = "user_as_qrcode", NullValueHandling = NullValueHandling.Ignore)]
        public string UserAsQRcode { get; set; }

        [JsonProperty(PropertyName = "redemption_code", NullValueHandling = NullValueHandling.Ignore)]
        public string RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "single_scan_token", NullValueHandling = NullValueHandling.Ignore)]
        public string SingleScanToken { get; set; }

        [JsonProperty(PropertyName = "short_scan_code", NullValueHandling = NullValueHandling.Ignore)]
        public string ShortScanCode { get; set; }

        [JsonProperty(PropertyName = "single_scan_code", NullValueHandling = NullValueHandling.Ignore)]
        public string SingleScanCode { get; set; }
    }

    public class UserUnlockRequest
    {
        /// <summary>
        /// Lets callers and Newtonsoft.Json build an empty instance; when a public parameterless
        /// constructor exists, the serializer uses it rather than the dictionary overload.
        /// </summary>
        public UserUnlockRequest()
        {

        }

        /// <summary>
        /// Copies only the email, phone and user_as_qrcode entries. Other keys are ignored, and a
        /// missing key leaves its property null. Keys are matched with the dictionary's own
        /// comparer. A null dictionary throws on the first ContainsKey call.
        /// </summary>
        public UserUnlockRequest(Dictionary<string, string> paramsDict)
        {
            if (paramsDict.ContainsKey("email"))
            {
                this.Email = paramsDict["email"];
            }
            if (paramsDict.ContainsKey("phone"))
            {
                this.Phone = paramsDict["phone"];
            }
            if (paramsDict.ContainsKey("user_as_qrcode"))
            {
                this.UserAsQRcode = paramsDict["user_as_qrcode"];
            }
        }

        [JsonProperty(PropertyName = "user_as_qrcode", NullValueHandling = NullValueHandling.Ignore)]
        public string UserAsQRcode { get; set; }

        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }
    }

    public class VoidBatchRedemptionRequest
    {
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so its JSON name comes from the serializer's naming
        /// rules, which by default keep RedemptionRef as written, unlike the snake_case user_id
        /// beside it.
        /// </summary>
        public string RedemptionRef { get; set; }
    }
    public class VoidMultipleRedemptionRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }

        /// <summary>
        /// Unlike VoidRedemptionRequest, redemption_id and redemption_code carry arrays here, so
        /// one request can hold several values under each key.
        /// </summary>
        [JsonProperty(PropertyName = "redemption_id")]
        public List<string> RedemptionId { get; set; }

        [JsonProperty(PropertyName = "redemption_code")]
        public List<string> RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "store_number")]
        public string StoreNumber { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
    }
    public class VoidRedemptionRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }

        [JsonProperty(PropertyName = "redemption_id")]
        public string RedemptionId { get; set; }

        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "store_number")]
        public string StoreNumber { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
    }
}
