namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// The numeric value is written on the wire. NotSpecified is 32, which gives two digits where
    /// the field holds one.
    /// </summary>
    public enum CardHolderIdMethod
    {
        /// <summary>
        ///     No Value
        /// </summary>
        NotSpecified = 32,

        /// <summary>
        ///     Customer signature verification
        /// </summary>
        Signature = 1,

        /// <summary>
        ///     Personal identification number check
        /// </summary>
        PIN = 2,

        /// <summary>
        ///     Self-Service Terminal - with or without PIN verification
        /// </summary>
        SelfServiceTerminal = 3,

        /// <summary>
        ///     Moto or eCommerce transactions
        /// </summary>
        MOTOeCommerce = 4,

        /// <summary>
        ///     Self-Service Terminal with PIN verification
        /// </summary>
        SelfServiceTerminalLimitedAmount = 5,

        /// <summary>
        ///     Automated teller machine PIN verification
        /// </summary>
        AutomatedTellerMachine = 6,
    }
}
