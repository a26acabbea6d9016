namespace Pos
{
    /// <summary>
    /// The cash drawer hookup type.
    /// </summary>
    public enum DrawerType : byte
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Printer interface.
        /// </summary>
        PrinterInterface = 1,

        /// <summary>
        /// The OPOS.
        /// </summary>
        OPOS = 2,

        /// <summary>
        /// The Serial.
        /// </summary>
        Serial = 3,

        /// <summary>
        /// The PosForDotNet.
        /// </summary>
        PosForDotNet = 4,
    }
}
