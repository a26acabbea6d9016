namespace Pos
{
    /// <summary>
    /// The caller ID interface type.
    /// </summary>
    public enum CallerIdInterfaceType
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The Serial.
        /// </summary>
        Serial = 1,
        Standard = 2,
        RS232 = 3,
        USB = 4,
    }
}
