namespace Payment.Common
{
    /// <summary>
    /// Selects which kind of slip the printer messages are added to.
    /// </summary>
    public enum PrinterMessageType
    {
        Chits,
        Receipts,
        UserMessage
    }
}
