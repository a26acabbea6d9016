/*
 * Batch-summary request with no order. The base receives null, so Order is always null.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceSummarizeBatchRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public PaymentDeviceSummarizeBatchRequestSdk(AdditionalData additionalData = null) :
      base(null, additionalData)
    { }
  }
}
