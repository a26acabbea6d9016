/*
 * Five discount kinds; with no explicit values, CardCompletion is 0 and Reward is 4.
 */
using System;

namespace Pos.Loyalty.Fenletec.Client.Messages
{
    /// <summary>
    /// Discount Type Enumeration
    /// </summary>
    public enum DiscountTypeEnum
    {
        CardCompletion,
        DiscountAmount,
        RedemptionCode,
        Redeemable,
        Reward
    }
}
