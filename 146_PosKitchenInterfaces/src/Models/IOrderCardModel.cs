/*
 * Describes one order card: its colors, fonts, title, destination, footer and pickup text, sent
 * time, the icons and labels to show, its order-format models and its rows. Initialize takes the
 * IKitchenOrder first and the view id second, the reverse of the argument order in
 * IOrderCardFactory.CreateOrderCardModel(viewId, kitchenOrder).
 */
using Pos.State.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IOrderCardModel : IDisposable
{
    #region Properties
    Color BackgroundColor { get; }
    Color BorderColor { get; }
    Color BumpNumberColor { get; }
    string BumpNumberFontName { get; }
    double BumpNumberOpacity { get; }
    string DestinationFontName { get; }
    double DestinationFontSize { get; }
    Color DestinationForegroundColor { get; }
    string DestinationName { get; }
    string FooterText { get; }
    bool IsDoubleSpacedRows { get; }
    bool IsRecalled { get; }
    int KitchenOrderId { get; }
    /// <summary>
    /// These are the same IOrderFormatModel type that the repository's GetOrderFormatModels(viewId)
    /// returns.
    /// </summary>
    List<IOrderFormatModel> OrderFormatModels { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    string OrderTitle { get; }
    bool HasSequenceLeftArrow { get;}
    bool OutOfSequence { get; }
    string PickupTimeText { get; }
    Color RecallBorderColor { get; }
    DateTime SentTime { get; }
    bool ShowDestinationLabel { get; }
    bool ShowEmployeeName { get; }
    bool ShowLoyaltyIcon { get; }
    bool ShowOrderTotal { get; }
    bool ShowPaidIcon { get; }
    bool ShowPickupTime { get; }
    bool ShowSeatInformation { get; }
    Color UnsentItemColor { get; }
    bool UseAutoNumbering { get; }
    #endregion
    #region Methods
    /// <summary>
    /// Rows come from a method rather than a property, and each call returns a
    /// List&lt;IOrderCardRowModel&gt;.
    /// </summary>
    List<IOrderCardRowModel> GetUpdatedOrderCardRowModels();
    void Initialize(IKitchenOrder kitchenOrder, int viewId);
    #endregion
}
