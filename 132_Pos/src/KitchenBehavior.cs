namespace Pos
{
    /// <summary>
    /// The kitchen key behaviors.
    /// </summary>
    public enum KitchenBehavior : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Bump the 1st cell.
        /// </summary>
        Bump1stCell = 1,

        /// <summary>
        /// Bump the 2nd cell.
        /// </summary>
        Bump2ndCell = 2,

        /// <summary>
        /// Bump the 3rd cell.
        /// </summary>
        Bump3rdCell = 3,

        /// <summary>
        /// Bump the 4th cell.
        /// </summary>
        Bump4thCell = 4,

        /// <summary>
        /// Bump the 5th cell.
        /// </summary>
        Bump5thCell = 5,

        /// <summary>
        /// Bump the 6th cell.
        /// </summary>
        Bump6thCell = 6,

        /// <summary>
        /// Bump the 7th cell.
        /// </summary>
        Bump7thCell = 7,

        /// <summary>
        /// Bump the 8th cell.
        /// </summary>
        Bump8thCell = 8,

        /// <summary>
        /// Bump the 9th cell.
        /// </summary>
        Bump9thCell = 9,

        /// <summary>
        /// Bump the 10th cell.
        /// </summary>
        Bump10thCell = 10,

        /// <summary>
        /// Bump the 11th cell.
        /// </summary>
        Bump11thCell = 11,

        /// <summary>
        /// Bump the 12th cell.
        /// </summary>
        Bump12thCell = 12,

        /// <summary>
        /// Bump the 13th cell.
        /// </summary>
        Bump13thCell = 13,

        /// <summary>
        /// Bump the 14th cell.
        /// </summary>
        Bump14thCell = 14,

        /// <summary>
        /// Bump the 15th cell.
        /// </summary>
        Bump15thCell = 15,

        /// <summary>
        /// Bump the 16th cell.
        /// </summary>
        Bump16thCell = 16,

        /// <summary>
        /// Recall order.
        /// </summary>
        RecallOrder = 17,

        /// <summary>
        /// Toggle summary.
        /// </summary>
        ToggleSummary = 18,

        /// <summary>
        /// Scroll up.
        /// </summary>
        ScrollUp = 19,

        /// <summary>
        /// Scroll down.
        /// </summary>
        ScrollDown = 20,

        /// <summary>
        /// Next page.
        /// </summary>
        NextPage = 21,

        /// <summary>
        /// Previous page.
        /// </summary>
        PreviousPage = 22,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel = 23,

        /// <summary>
        /// Fire item.
        /// </summary>
        FireItem = 24,

        /// <summary>
        /// Recall the last bumped order.
        /// </summary>
        RecallLastBumpedOrder = 25,

        /// <summary>
        /// Toggle the active view.
        /// </summary>
        ToggleActiveView = 26,
        Bump = 27,
        Hold = 28,
        Menu = 29,
        Rewind = 30,
        ViewHistory = 31,
        PrintBump = 32,
        SummaryNavigateDown = 33,
        SummaryNavigateUp = 34,
        SummaryShowSelectedOrders = 35,
        SummaryShowAllOrders = 36,
        SummaryShowResolvedOrders = 37,
        ShowSummary = 38,
        SummaryToggleWithExclusions = 39,
        SummaryToggleWithIngredients = 40,
        SummaryUnderscoreKeyIngredients = 41,
        TransactionErrorInProgress = 42,
        SummaryToggleDetails = 43,
        SummaryToggleCountdown = 44,
        SummaryToggleOrderId = 45,
        SummaryToggleCustomerName = 46,
        SummaryToggleOrderType = 47,
        SummaryToggleStationName = 48,
        SummaryToggleServiceType = 49,
        Resync = 50,
        SummaryToggleDestination = 51,
        Recall = 52,
    }
}
