/*
 * Carries one loyalty account's balances, rewards and program settings to the UI with no logic of
 * its own. Values such as NetBalance and the selected amounts are only what the code filling it
 * assigns. GiftCardNumber is a field, unlike the other members, which are properties.
 */
using System.Collections.Generic;
using Pos.Loyalty.Fenletec2.Entities;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecLoyaltyAccountViewModel
    {
        public decimal PointBalance { get; set; }
        public string CustomerName { get; set; }
        public string GiftCardNumber;
        public long CustomerId { get; set; }
        public List<FenletecRewardViewModel> Rewards { get; set; }
        public decimal BankedRewards { get; set; }
        public decimal SelectedBankedRewards { get; set; }
        public decimal SelectedUnredeemedCards { get; set; }
        public decimal UnredeemedCards { get; set; }
        public decimal NetBalance { get; set; }
        public int? VisitsPerCard { get; set; }
        public ProgramType ProgramType { get; set; }
        public PointsConversionType PointsConversionType { get; set; }
        public string MembershipLevel{ get; set; }
    }
}
