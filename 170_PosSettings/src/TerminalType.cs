using System;

namespace Pos.Settings
{
    /// <summary>
    /// Specifies communication protocol options for a <see cref="TerminalSetting"/>
    /// </summary>
    public enum TerminalType : byte
    {
        /// <summary>
        /// Invalid setting - should not be used!
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Kiosk keeps the value 1 named, and Obsolete makes the compiler warn where it is used. Do
        /// not give 1 to another terminal kind, because any stored setting holding 1 would then
        /// read as that kind.
        /// </summary>
        [Obsolete]
        Kiosk = 1,

        /// <summary>
        /// Identies a TerminalSetting as a KDS terminal.  If POS application is running as this terminal type, and check data is yielded by the POS menu (i.e. "Unsent Checks"), then that check will be prepped to send to the KDS.
        /// </summary>
        Kitchen = 2,

        /// <summary>
        /// Default setting.  Identifies a TerminalSetting as a Server Terminal.  If POS application is running as this terminal type, and check data is yielded by the POS menu (i.e. "Unsent Checks"), then that check will NOT be prepped to send to the POS terminal.
        /// </summary>
        Register = 3,
        KitchenDisplaySystem = 4,
        OnPremises = 5,
        SelfOrdering = 6,
    }
}
