/*
 * Converts the stored PrioritizeSubsequentItems setting into the kitchen's
 * PrioritizeSubsequentItemType, matching each of the six members to the one of the same name.
 */
using System;
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class PrioritizeSubsequentItemExtensions
    {
        #region Conversions

        public static PrioritizeSubsequentItemType ToKitchenPrioritizeSubsequentItemType(
            this PrioritizeSubsequentItems value)
        {
            switch (value)
            {
                case PrioritizeSubsequentItems.EndOfQueue:
                    return PrioritizeSubsequentItemType.EndOfQueue;

                case PrioritizeSubsequentItems.Adjacent:
                    return PrioritizeSubsequentItemType.Adjacent;

                case PrioritizeSubsequentItems.Merged:
                    return PrioritizeSubsequentItemType.Merged;

                case PrioritizeSubsequentItems.Off:
                    return PrioritizeSubsequentItemType.Off;

                case PrioritizeSubsequentItems.On:
                    return PrioritizeSubsequentItemType.On;

                case PrioritizeSubsequentItems.OneItemOnly:
                    return PrioritizeSubsequentItemType.OneItemOnly;

                default:
                    // Unlike the display-location conversion, which falls back to All, an
                    // unmatched value here throws InvalidOperationException. A new or out-of-range
                    // setting therefore fails at conversion instead of picking a default.
                    throw new InvalidOperationException("Unknown type");
            }
        }

        #endregion Conversions
    }
}
