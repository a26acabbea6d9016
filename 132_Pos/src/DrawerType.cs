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
        FiscalPrinterCashDrawer = 5,
        FirstDrawer = 6,
        SecondDrawer = 7,
        ThirdDrawer = 8,
        FourthDrawer = 9,
        FifthDrawer = 10,
        OneDrawerMultipleUsersCOM1 = 11,
        OneDrawerMultipleUsersCOM2 = 12,
        OneDrawerPerEmployeeCOM1 = 13,
        OneDrawerPerEmployeeCOM2 = 14,
    }
}
