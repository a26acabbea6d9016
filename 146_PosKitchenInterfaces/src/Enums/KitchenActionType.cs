namespace Pos.Kitchen.Interfaces.Enums;

/// <summary>
/// Keypad actions. The sixteen BumpCell values map to card positions in order, so adding or moving
/// a member shifts every later value.
/// </summary>
public enum KitchenActionType
{
    None,
    BumpCellOne,
    BumpCellTwo,
    BumpCellThree,
    BumpCellFour,
    BumpCellFive,
    BumpCellSix,
    BumpCellSeven,
    BumpCellEight,
    BumpCellNine,
    BumpCellTen,
    BumpCellEleven,
    BumpCellTwelve,
    BumpCellThirteen,
    BumpCellFourteen,
    BumpCellFifteen,
    BumpCellSixteen,
    RecallOrder,
    ToggleSummary,
    ScrollUp,
    ScrollDown,
    NextPage,
    PreviousPage,
    Cancel,
    FireItem,
    RecallLastBumpedOrder,
    ToggleActiveView,
}
