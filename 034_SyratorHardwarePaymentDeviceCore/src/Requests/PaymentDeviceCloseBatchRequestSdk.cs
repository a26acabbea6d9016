/*
 * Batch-close request with no order. The base receives null, so Order is always null here.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceCloseBatchRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public PaymentDeviceCloseBatchRequestSdk(AdditionalData additionalData = null) :
      base(null, additionalData)
    { }
  }
}
