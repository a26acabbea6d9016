using System;

namespace Pos
{
    /// <summary>
    /// Enumeration that serves as flags to determine which filters are being used for a specific bonus event.
    /// </summary>
    [Flags]
    public enum BonusEventFilters
    {
        /// <summary>
        /// No filters are being used.
        /// </summary>
        None = 0,

        /// <summary>
        /// The date range is being used.
        /// </summary>
        DateRange = 0x1,

        /// <summary>
        /// Locations are being used.
        /// </summary>
        Locations = 0x2,

        /// <summary>
        /// Terminal types are being used.
        /// </summary>
        TerminalType = 0x4,

        /// <summary>
        /// A specific item within the order.
        /// </summary>
        ContainsItem = 0x8,

        /// <summary>
        /// An item group.
        /// </summary>
        ItemGroup = 0x10,

        /// <summary>
        /// Specific days of the week.
        /// </summary>
        Days = 0x20,

        /// <summary>
        /// A specific range of time.
        /// </summary>
        TimeRange = 0x40,
        AndItems = 128,
        OrItems = 256,
        TaxExempt = 512,
        NotTaxExempt = 1024,
        SpendAmount = 2048,
        Quantity = 4096,
        OrderType = 8192,
        ExcludeRefundTransactions = 16384,
        ExcludeTaxExemptTransactions = 32768,
        ExcludeTips = 65536,
        ExcludeTraining = 131072,
        ExcludeVoidTransactions = 262144,
        ExcludeZeroTransactions = 524288,
        ShareableBonusesEnabled = 1048576,
    }
}
