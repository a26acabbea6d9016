namespace Pos.State.Ordering
{
    /// <summary>
    /// Where the payment was taken, stored as a byte.
    /// </summary>
    public enum PaymentSource : byte
    {
        Default = 0,
        PaymentDevice = 1,
        PayAtTable = 2,
        ManualEntry = 3,
        ExternalDevice = 4,
        ExternalProcessor = 5,
        Driver = 6,
        Register = 7,
        Credit = 8,
        Integrated = 9,
        PaymentController = 10,
        WinePos = 11,
    }
}
