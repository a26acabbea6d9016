using Pos.Hardware.Devices;

namespace Pos.Windows.Ordering.Tasks
{
    /// <summary>
    /// Pays the coin part of the change, in cents, out of the terminal's coin dispenser.
    /// </summary>
    public class DispenseChangeTask
    {
        private readonly int _amount;

        internal DispenseChangeTask(int amount)
        {
            _amount = amount;
        }

        /// <summary>
        /// Nothing is dispensed for a zero or negative amount or when no dispenser is configured.
        /// </summary>
        public void Execute()
        {
            if (_amount <= 0 || !CoinDispenserManager.IsCoinDispenserConfigured())
                return;

            CoinDispenserManager.DispenseChange(_amount);
        }
    }
}
