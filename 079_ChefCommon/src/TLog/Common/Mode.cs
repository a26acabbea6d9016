using System;

namespace Chef.Common.TLog.Common
{
    /// <summary>
    /// Mode values used by product, qualifier, value-meal and discount lines.
    /// </summary>
    [Flags]
    public enum Mode
    {
        // is for regular sale
        RegularSale = 0,
        // no data modification
        // is for sale that was not sent to kitchen yet.
        IsDeletedBeforeKitchen = 1,
        // corresponds to TLOG.IS_OVRING
        // is for a sale that was sent to the kitchen and then that element was subsequently deleted.  
        IsVoidedAfterSentKitchen = 2
    }
}
