/*
 * Declares the order card display. It extends IDisplayViewModel with a grid of order card view
 * models sized by settable RowCount and ColumnCount, and a handler with an event-handler signature
 * for order card pages being built.
 */
using System;
using System.Collections.ObjectModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IOrderCardDisplayViewModel : IDisplayViewModel, IDisposable
    {
        #region Properties

        int ColumnCount { get; set; }

        ObservableCollection<IOrderCardViewModel> OrderCardViewModels { get; set; }

        int RowCount { get; set; }

        #endregion

        #region Methods

        void OnOrderCardPagesBuilt(object sender, EventArgs e);

        #endregion
    }
}
