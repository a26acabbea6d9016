using Fenletec.PosLib.Common.Models;
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    public static class UserLookupResponseExtensions
    {
        /// <summary>
        /// The account a single scan code stands for: the user's phone, else their email.
        /// </summary>
        public static LoyaltyAccountInfo GetLoyaltyAccountInfo(this UserLookupResponse response)
        {
            return !string.IsNullOrEmpty(response.Phone)
                ? LoyaltyAccountInfo.FromPhoneNumber(response.Phone)
                : LoyaltyAccountInfo.FromEmailAddress(response.Email);
        }
    }
}
