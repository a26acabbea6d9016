using Pos.Clients;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;
using System.Collections.Generic;
using System;

namespace Pos.Loyalty
{
    public static class LoyaltyHelper
    {
        #region Member Functions

        /// <summary>
        /// Returns the customer's card's list of available discount ids.
        /// </summary>
        public static List<int> GetCustomerCardDiscountIds(LoyaltyCard card, Customer customer, LocationSettings settings)
        {
            if(card != null)
            {
                // Check to see if the Discount is expired
                if (card.DiscountExpirationDays > 0) // not unlimited
                {
                    DateTime signupTime;
                    if (customer.LastEffectiveDate.HasValue)
                    {
                        // When enrolled, the effective start is taken to be the last effective
                        // date minus the card's validity period.
                        signupTime = customer.LastEffectiveDate.Value.AddDays(-card.ExpirationDays);
                    }
                    else
                    {
                        signupTime = customer.SignupTime;
                    }

                    // Both dates are compared in location local time at day granularity, so the
                    // discount is still valid on its final day.
                    var discountExpirationDate = settings.Options.Location.GetLocalTime(signupTime).AddDays(card.DiscountExpirationDays).Date;
                    var today = settings.Options.Location.GetLocalTime(DateTime.UtcNow).Date;

                    if (discountExpirationDate < today)
                    {
                        // Expired returns a list holding a single 0 id, not an empty list, so
                        // callers can tell expiry from no card.
                        return new List<int> { 0 };
                    }
                }

                // Discount is not based on Guest Registration option
                if (!card.DiscountsRequireRegistration || 
                    (card.DiscountsRequireRegistration && customer.IsRegistered))
                {
                    // This returns the card's own list instance, so changes a caller makes to it
                    // change the card.
                    return card.DiscountIds;
                }
        
            }

            // It can happen that the current customer doesn't have a card.  Return an empty list of discounts in this case.
            return new List<int>();
        }

        /// <summary>
        /// Gives numeric format strings: points use two decimals, visits and items whole numbers,
        /// currency the culture's currency format.
        /// </summary>
        public static string GetPlanUnitsFormatString(PlanType planType)
        {
            switch (planType)
            {
                case PlanType.Point:
                    return "F2";

                case PlanType.Frequency:
                case PlanType.Item:
                    return "F0";

                case PlanType.Currency:
                    return "C";

                default:
                    return string.Empty;
            }
        }

        public static string GetPlanUnitsName(PlanType planType)
        {
            switch (planType)
            {
                case PlanType.Currency:
                    return "Dollars";

                case PlanType.Frequency:
                    return "Visits";

                case PlanType.Item:
                    return "Items";

                case PlanType.Point:
                    return "Points";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks if LastEffectiveDate for the given Customer is set, returns true if set, false if not.
        /// </summary>
        public static bool IsCardEnrolled(LoyaltyCard card, Customer customer)
        {
            // The card argument is not used; enrollment depends only on the customer.
            return customer.LastEffectiveDate != null;
        }

        /// <summary>
        /// Returns true if the card is expired, false if not.
        /// </summary>
        public static bool IsCardExpired(LoyaltyCard card, Customer customer, DateTime today)
        {
            // Zero or less means the card never expires.
            if(card.ExpirationDays > 0)
            {
                // A card with expiry that was never enrolled counts as expired.
                if (customer.LastEffectiveDate == null)
                    return true;

                // The card is still valid on the exact expiry instant; it expires only when that
                // date falls strictly before today.
                return customer.LastEffectiveDate.Value.AddDays(card.ExpirationDays) < today;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the order source's terminal type is available for this award.
        /// </summary>
        public static bool IsValidSource(LoyaltyAward award, OrderSource source)
        {
            var orderSourceType = TerminalHelper.GetValidTypeByOrderSource(source);

            if (orderSourceType == ValidTerminalType.None)
                return false;

            // This is a bitmask test, so every bit of the source type must be allowed by the
            // award.
            return (award.ValidTerminalTypes & orderSourceType) == orderSourceType;
        }

        /// <summary>
        /// Returns true if the terminal type is available for this bonus event.
        /// </summary>
        public static bool IsValidTerminalType(BonusEvent bonusEvent, TerminalType terminalType)
        {
            var terminalValidType = TerminalHelper.GetValidType(terminalType);

            return (bonusEvent.ValidTerminalTypes & terminalValidType) == terminalValidType;
        }

        #endregion
    }
}
