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
}
