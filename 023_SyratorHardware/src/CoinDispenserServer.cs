namespace Syrator.Hardware
{
    /// <summary>
    /// Server definition for talking to a coin dispenser device.
    /// </summary>
    public abstract class CoinDispenserServer
    {
        public abstract void Initialize(CoinDispenserSettings settings);
        public abstract void Open();
        public abstract bool Close();
        /// <summary>
        /// Dispenses the amount in the currency's smallest unit (cents).
        /// </summary>
        public abstract void DispenseChange(int amount);
    }
}
