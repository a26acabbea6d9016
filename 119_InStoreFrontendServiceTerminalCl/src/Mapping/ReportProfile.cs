/*
 * Registers AutoMapper maps from the frontend service's report contracts to the Pos.Reports types:
 * the loyalty reward history response and its three record kinds.
 */
using AutoMapper;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <inheritdoc/>
    public class ReportProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportProfile"/> class.
        /// </summary>
        public ReportProfile()
        {
            // No member is configured here, so every destination member is filled from a source
            // member with the same name.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Reports.GetCustomerLoyaltyRewardHistoryResponse, Pos.Reports.RegisterLoyaltyRewardsData>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.Reports.ActivityRecord, Pos.Reports.ActivityRecord>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.Reports.OrderRecord, Pos.Reports.OrderRecord>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.Reports.RewardRecord, Pos.Reports.RewardRecord>();
        }
    }
}
