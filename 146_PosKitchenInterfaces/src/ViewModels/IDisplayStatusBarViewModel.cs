/*
 * Declares the status bar for the whole display. It extends IStatusBarViewModel with read-only
 * text properties for binding, such as page, order count, average bump time, date-time and
 * version.
 */
using System;
using System.ComponentModel;
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IDisplayStatusBarViewModel : IStatusBarViewModel, IDisposable
    {
        #region Properties

        string AverageBumpTimeText { get; }

        string DateTimeText { get; }

        string DisplayNameText { get; }

        string LoadBalancingOverrideNameText { get; }

        string OrderCountText { get; }

        string PageText { get; }

        string VersionText { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Passes the paging state as arguments: page index and count, the order total, the first
        /// and last item indexes shown, and the view type. The parameterless overload takes no
        /// state.
        /// </summary>
        void UpdateProperties(int pageIndex, int pageCount, int orderTotal, int startItemIndex, int endItemIndex, DisplayViewType displayViewType);

        void UpdateProperties();

        #endregion
    }
}
