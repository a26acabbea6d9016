/*
 * Declares the status bar of a single view. It extends IStatusBarViewModel with text properties,
 * the view name and orientation, and flags for being the primary and the active view. Initialize
 * takes the same primary flag and orientation as IDisplayViewModel.Initialize. UpdateProperties
 * takes the same paging arguments as the display status bar, or none.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IViewStatusBarViewModel : IStatusBarViewModel
    {
        #region Properties

        string AverageBumpTimeText { get; }

        bool IsPrimary { get; set; }

        bool IsViewActive { get; set; }

        string LoadBalancingOverrideNameText { get; }

        string OrderCountText { get; }

        string PageText { get; }

        string ViewNameText { get; }

        ViewOrientationType ViewOrientation { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void Initialize(bool isPrimary, ViewOrientationType orientation);

        void UpdateProperties(int pageIndex, int pageCount, int orderTotal, int startItemIndex, int endItemIndex, DisplayViewType displayViewType);

        void UpdateProperties();

        #endregion
    }
}
