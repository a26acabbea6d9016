namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Pos.Windows;

    /// <summary>
    /// Sets or clears an order's tax exemption through the register's client.
    /// </summary>
    internal class TaxExemptionHandler : ITaxExemptionHandler
    {
        public void SetTaxExempt(long orderId, bool exempt, string taxExemptId)
        {
            PosWindowsClient.ClientInterface.SetTaxExempt(orderId, exempt, taxExemptId);
        }
    }
}
