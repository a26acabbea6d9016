/*
 * Copies this plug-in's account into the referenced plug-in's account type, shows that plug-in's
 * reward dialog over the main window, and maps its answer back onto this plug-in's own reward
 * objects by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Windows;
using Pos.Windows.Common;
using FenletecAccount = Pos.Loyalty.Fenletec.FenletecLoyaltyAccountViewModel;
using PunchRewardViewModel = Pos.Loyalty.Fenletec.PunchRewardViewModel;
using RewardListDialog = Pos.Loyalty.Fenletec.RewardListDialog;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    /// <summary>
    /// Shows the account's rewards in the Fenletec plug-in's reward list (155, which this plug-in
    /// references) and hands back the chosen rewards and banked amount. A cancelled list keeps the
    /// rewards that were already selected.
    /// </summary>
    public class DiscountWindowHandler : IDiscountWindowHandler
    {
        private readonly PosMainWindow _ownerWindow;

        public DiscountWindowHandler(PosMainWindow ownerWindow)
        {
            _ownerWindow = ownerWindow;
        }

        public Tuple<IEnumerable<FenletecRewardViewModel>, decimal> DisplayRewards(FenletecLoyaltyAccountViewModel viewModel, IOrderingFunctionHelper orderingFunctionHelper)
        {
            // A null reward list counts as empty, so the copy and both return paths work when
            // there are no rewards.
            var rewards = viewModel.Rewards ?? new List<FenletecRewardViewModel>();
            // Both enums are converted by member name through Enum.Parse, so a value whose name
            // the target enum lacks throws ArgumentException; rewards are copied into new
            // PunchRewardViewModel objects, so the dialog never holds the caller's rewards.
            var account = new FenletecAccount
            {
                CustomerId = viewModel.CustomerId,
                CustomerName = viewModel.CustomerName,
                GiftCardNumber = viewModel.GiftCardNumber,
                PointBalance = viewModel.PointBalance,
                BankedRewards = viewModel.BankedRewards,
                SelectedBankedRewards = viewModel.SelectedBankedRewards,
                UnredeemedCards = viewModel.UnredeemedCards,
                SelectedUnredeemedCards = viewModel.SelectedUnredeemedCards,
                NetBalance = viewModel.NetBalance,
                VisitsPerCard = viewModel.VisitsPerCard,
                ProgramType = (Pos.Loyalty.Fenletec.Response.ProgramType)Enum.Parse(typeof(Pos.Loyalty.Fenletec.Response.ProgramType), viewModel.ProgramType.ToString()),
                PointsConversionType = (Pos.Loyalty.Fenletec.Response.PointsConversionType)Enum.Parse(typeof(Pos.Loyalty.Fenletec.Response.PointsConversionType), viewModel.PointsConversionType.ToString()),
                Rewards = rewards.Select(x => new PunchRewardViewModel { Id = x.Id, Name = x.Name, Description = x.Description, ImageUrl = x.ImageUrl, Type = x.Type, IsSelected = x.IsSelected }).ToList(),
            };

            var dialog = new RewardListDialog(account, orderingFunctionHelper) { Owner = _ownerWindow };
            // Show returning false keeps the previous choice: the rewards already flagged
            // IsSelected and the old banked amount.
            if (!dialog.Show())
            {
                return Tuple.Create(rewards.Where(x => x.IsSelected), viewModel.SelectedBankedRewards);
            }

            // The result keeps the caller's objects, picked by Id: if the dialog picks Id 7 from
            // rewards 3 and 7, only reward 7 is returned. Where is lazy, so the filter runs when
            // the caller enumerates it.
            var selectedIds = dialog.SelectedRewards.Select(x => x.Id).ToList();
            return Tuple.Create(rewards.Where(x => selectedIds.Contains(x.Id)), dialog.SelectedBankedRewards);
        }
    }
}
