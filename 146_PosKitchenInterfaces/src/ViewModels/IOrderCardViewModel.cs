/*
 * Declares one order card: header data such as title, destination, bump number, and order and
 * pickup times, along with footer, icons, colors and fonts. It also holds its rows as
 * IOrderCardRowViewModel items and a list of order format models. Initialize loads the card from
 * an IOrderCardModel. Only BumpNumberText, OrderTimeText and OrderCardRows are settable.
 */
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IOrderCardViewModel : IDisposable
    {
        #region Properties

        Color BackgroundColor { get; }

        Color BorderColor { get; }

        Color BumpNumberColor { get; }

        string BumpNumberFontName { get; }

        double BumpNumberOpacity { get; }

        string BumpNumberText { get; set; }

        string DestinationFontName { get; }

        double DestinationFontSize { get; }

        Color DestinationForegroundColor { get; }

        string DestinationName { get; }

        string FooterText { get; }
        
        bool IsDoubleSpacedRows { get; }

        bool IsRecalled { get; }

        int KitchenOrderId { get; }

        ObservableCollection<IOrderCardRowViewModel> OrderCardRows { get; set; }

        List<IOrderFormatModel> OrderFormatModels { get; }

        string OrderItemFontFamily { get; }

        double OrderItemFontSize { get; }

        string OrderTimeText { get; set; }

        string OrderTitle { get; }

        bool HasSequenceLeftArrow { get; }

        bool OutOfSequence { get; }

        /// <summary>
        /// A collection rather than a single index, so one card can carry several page indices.
        /// </summary>
        ObservableCollection<int> PageIndices { get; }

        string PickupTimeText { get; }

        Color RecallBorderColor { get; }

        /// <summary>
        /// A DateTime value, unlike OrderTimeText and PickupTimeText, which are strings.
        /// </summary>
        DateTime SentTime { get; }

        bool ShowDestinationLabel { get; }

        bool ShowFooter { get; }

        bool ShowLoyaltyIcon { get; }
        
        bool ShowPaidIcon { get; }

        bool ShowPickupTime { get; }

        Color UnsentItemColor { get; }

        #endregion

        #region Methods

        void Initialize(IOrderCardModel model);

        #endregion
    }
}
