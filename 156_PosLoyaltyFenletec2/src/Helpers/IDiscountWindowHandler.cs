using System;
using System.Collections.Generic;
using Pos.Windows.Common;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    public interface IDiscountWindowHandler
    {
        /// <summary>
        /// Shows the rewards view
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="orderingFunctionHelper">Order cut deck</param>
        Tuple<IEnumerable<FenletecRewardViewModel>, decimal > DisplayRewards(FenletecLoyaltyAccountViewModel viewModel, IOrderingFunctionHelper orderingFunctionHelper);
    }
}
