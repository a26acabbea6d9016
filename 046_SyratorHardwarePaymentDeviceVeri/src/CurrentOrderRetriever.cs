namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Pos.State;
    using Pos.Windows;

    /// <summary>
    /// The order open on the register's screen (null when none is).
    /// </summary>
    internal class CurrentOrderRetriever : ICurrentOrderRetriever
    {
        public Order GetCurrentOrder()
        {
            return OrderController.GetCurrent();
        }
    }
}
