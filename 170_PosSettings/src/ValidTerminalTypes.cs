using System;
using System.Linq;

namespace Pos.Settings
{
    /// <summary>
    /// Indicates what types of terminals a <see cref="StationSetting"/> can be associated with when being assigned to a <see cref="PrinterSetting"/>.
    /// </summary>
    [Flags]
    public enum ValidTerminalTypes : ushort
    {
        /// <summary>
        /// Default setting - this will prevent other terminals from printing on the associated <see cref="PrinterSetting"/>.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the <see cref="StationSetting"/> can be associated to [<see cref="TerminalType.Register"/>].
        /// </summary>
        Register = 1,

        /// <summary>
        /// Indicates the <see cref="StationSetting"/> can be associated to customer portal terminals.
        /// </summary>
        CustomerPortal = 2,

        /// <summary>
        /// Kiosk still holds bit 4, so new flags must take the next free power of two (64) rather
        /// than 4. Each member is a single bit, so combinations decode uniquely: Register |
        /// WebService is 1 + 16 = 17, and no other set of members sums to 17.
        /// </summary>
        [Obsolete]
        Kiosk = 4,

        /// <summary>
        /// Indicates the <see cref="StationSetting"/> can be associated to mobile customer portal terminals.
        /// </summary>
        CustomerPortalMobile = 8,

        /// <summary>
        /// Indicates the <see cref="StationSetting"/> can be associated to web service terminals.
        /// </summary>
        WebService = 16,

        /// <summary>
        /// Indicates the <see cref="StationSetting"/> can be associated to mobile app terminals.
        /// </summary>
        MobileApp = 32,
        Standard = 64,
        Express = 128,
        Mobile = 256,
        Kitchen = 512,
        LaneDisplay = 1024,
        Checkout = 2048,
        MobileKitchen = 4096,
        Remote = 8192,
        Waste = 16384,
        WebKitchen = 32768,
    }
}
