/*
 * A loyalty reward with no extra data, tagged with the voucher reward type.
 */
using System;

namespace Pos
{
    [Serializable]
    public class VoucherReward : LoyaltyReward
    {
        public VoucherReward() : base(RewardType.Voucher) { }
    }
}
