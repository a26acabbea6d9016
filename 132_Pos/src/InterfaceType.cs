namespace Pos
{
    /// <summary>
    /// The types of device interfaces.
    /// </summary>
    public enum InterfaceType : byte
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Serial.
        /// </summary>
        Serial = 1,

        /// <summary>
        /// The Ethernet.
        /// </summary>
        Ethernet = 2,

        /// <summary>
        /// The Windows.
        /// </summary>
        Windows = 3,
        TcpIP = 4,
        Com1 = 5,
        USB = 6,
        Escpos = 7,
        NamedPipe = 8,
    }
}
