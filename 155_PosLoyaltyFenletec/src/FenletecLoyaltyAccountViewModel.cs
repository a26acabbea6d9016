/*
 * Plain data for a loyalty account as displayed: point and reward balances, the customer, punch
 * rewards with their selection state, and the program and points-conversion types. It has no
 * behavior of its own.
 */
using System.Collections.Generic;
using Pos.Loyalty.Fenletec.Response;

namespace Pos.Loyalty.Fenletec
{
    public class FenletecLoyaltyAccountViewModel
    {
        public string GiftCardNumber;

        public decimal PointBalance { get; set; }

        public string CustomerName { get; set; }

        public long CustomerId { get; set; }

        public List<PunchRewardViewModel> Rewards { get; set; }

        public decimal BankedRewards { get; set; }

        public decimal SelectedBankedRewards { get; set; }

        public decimal SelectedUnredeemedCards { get; set; }

        public decimal UnredeemedCards { get; set; }

        public decimal NetBalance { get; set; }

        public int? VisitsPerCard { get; set; }

        public ProgramType ProgramType { get; set; }

        public PointsConversionType PointsConversionType { get; set; }
    }
}
