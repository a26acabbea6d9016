namespace Syrator.Hardware
{
    /// <summary>
    /// Location is the OPOS logical device name of the dispenser.
    /// </summary>
    public class CoinDispenserSettings
    {
        public string Location { get; set; }
    }
}
