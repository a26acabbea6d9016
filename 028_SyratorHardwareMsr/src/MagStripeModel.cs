namespace Syrator.Hardware.Msr
{
    /// <summary>
    /// The reader model within a MagStripeType; MagStripeReader.SetType picks the serial driver by it.
    /// </summary>
    public enum MagStripeModel
    {
        None = 0,
        Serial,
        Unknown,
        SwipeSense,
    }
}
