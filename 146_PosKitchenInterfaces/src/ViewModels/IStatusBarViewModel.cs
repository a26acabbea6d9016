/*
 * Declares the base status bar state: order count, page index and count, first and last item
 * positions, the displaying view type, and average bump time and load balancing override values.
 * The derived interfaces add text properties such as PageText and OrderCountText.
 */
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IStatusBarViewModel
    {
        #region Properties

        string AverageBumpTime { get; }

        DisplayViewType DisplayingViewType { get; set; }

        string LoadBalancingOverrideName { get; }

        int OrderCount { get; set; }

        int PageCount { get; set; }

        int PageIndex { get; set; }

        int FirstItemPosition { get; set; }
        
        int LastItemPosition { get; set; }

        #endregion
    }
}
