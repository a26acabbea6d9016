namespace Pos
{
    /// <summary>
    /// The caller ID model.
    /// </summary>
    public enum CallerIdModel
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The Emulator.
        /// </summary>
        Emulator = 1, 

        /// <summary>
        /// The Rochelle 2045.
        /// </summary>
        Rochelle2045 = 2, 

        /// <summary>
        /// The Rochelle 2050.
        /// </summary>
        Rochelle2050 = 3,
        Custom = 4,
        Text = 5,
        XML = 6,
        OTMS = 7,
        Nortel = 8,
        TransAct = 9,
        MitelNetwork = 10,
    }
}
