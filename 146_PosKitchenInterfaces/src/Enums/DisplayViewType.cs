namespace Pos.Kitchen.Interfaces.Enums;

/// <summary>
/// Screens the display can show; Unknown is the default value.
/// </summary>
public enum DisplayViewType
{
    Unknown,
    OrderView,
    ItemView,
    RecallOrderView,
    SummaryView,
    DialogView,
    PromptView,

    // The kitchen view models name the same screens in other ways; each alias is the screen above.
    Normal = OrderView,
    Order = OrderView,
    OrderCard = OrderView,
    Item = ItemView,
    List = ItemView,
    Ticket = ItemView,
    Recall = RecallOrderView,
    RecallOrder = RecallOrderView,
    Summary = SummaryView,
    OrderSummary = SummaryView,
    OrderSummaryWithKeyIngredients = SummaryView,
}
