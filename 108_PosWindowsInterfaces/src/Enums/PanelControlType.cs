/*
 * Kinds of control a panel can hold, numbered 0 to 25, with Undefined at -1.
 */
namespace Pos.Windows.Interfaces.Enums
{
    public enum PanelControlType
    {
        /// <summary>
        /// Undefined is -1, so default(PanelControlType), which is zero, reads as Button rather
        /// than Undefined.
        /// </summary>
        Undefined = -1,
        Button = 0,
        Seat = 1,
        Order = 2,
        ModOrder = 3,
        Image = 4,
        Label = 5,
        ModGroup = 6,
        ModItemNavigator = 7,
        ReportViewer = 8,
        Lane = 9,
        GroupDecoration = 10,
        Tenders = 11,
        NumPad = 12,
        TippablePayments = 13,
        MenuItemNavigator = 14,
        CategoryNavigator = 15,
        ItemGroupNavigator = 16,
        Separator = 17,
        PartyList = 18,
        Table = 19,
        KioskMenuCategoryNavigator = 20,
        KioskMenuItemNavigator = 21,
        WaitList = 22,
        Clock = 23,
        PivotSeat = 24,
        KeyIngredientSummary = 25
    }
}
