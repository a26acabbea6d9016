/*
 * Carries an order id plus extra name-value data for receipt printing.
 */
namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request
{
    public class PrintPayload
    {
        public NameValuePairs AdditionalData { get; set; }
        public long OrderId { get; set; }
    }
}
