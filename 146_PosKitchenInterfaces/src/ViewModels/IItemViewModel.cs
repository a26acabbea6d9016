/*
 * Declares one order item in item mode: ids that tie it to its view and kitchen order, display
 * text, colors and font, fired, voided, selected and displayed flags, and its modifier view
 * models. Initialize loads it from an IItemModel. The elapsed-time formatting and the foreground
 * color choice are exposed as methods that can be called on their own.
 */
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IItemViewModel : IDisposable
    {
        #region Properties

        /// <summary>
        /// Besides IsSelected, only BumpNumber and PageIndex can be set through this interface;
        /// every other property is read-only.
        /// </summary>
        int BumpNumber { get; set; }

        string DestinationName { get; }

        string ElapsedTimeText { get; }

        bool IsFired { get; }

        bool IsSelected { get; set; }

        bool IsVoided { get; }

        string ItemDescription { get; }

        ObservableCollection<IItemModifierViewModel> ItemModifierViewModels { get; }

        int KitchenOrderId { get; }

        Color NoteForegroundColor { get; }

        string NoteText { get; }

        Color OrderItemBackgroundColor { get; }

        string OrderItemFontName { get; }

        double OrderItemFontSize { get; }

        Color OrderItemForegroundColor { get; }

        int OrderItemId { get; }

        string OrderName { get; }

        int PageIndex { get; set; }

        bool IsDisplayed { get; }

        int ViewId { get; }

        #endregion

        #region Event

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void Initialize(IItemModel model);

        string GetFormattedElapsedTime(TimeSpan elapsedTime);

        Color GetOrderItemForegroundColor(IItemModel model);

        #endregion
    }
}
