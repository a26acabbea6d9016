namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// Written as one digit in fixed-width messages; values stay within 0 to 8.
    /// </summary>
    public enum CommunicationsType
    {
        Unknown = 0,

        /// <summary>
        ///     Specifies a dial-up connection to the PWS Host
        /// </summary>
        DialModem = 1,

        /// <summary>
        ///     Basic Rate Interface (B-channel)
        /// </summary>
        ISDN_B = 2,

        /// <summary>
        ///     Basic Rate Interface (D-channel)
        /// </summary>
        ISDN_D = 3,

        /// <summary>
        ///     Network
        ///     <para>Specifies a sockets connection to the PWS Host</para>
        /// </summary>
        Sockets = 4,

        /// <summary>
        ///     Frame Relay
        /// </summary>
        Frame = 5,

        /// <summary>
        ///     Satellite – EchoStar Communications Corporation
        /// </summary>
        EchSat = 6,

        ///     Satellite – Hughes Network Systems, Inc.
        Hughes = 7,

        /// <summary>
        /// Internet connection.
        /// </summary>
        Internet = 8,
    }
}
