/*
 * Sends an order's line details to the device. The constructor passes no extra data to the base,
 * so AdditionalData is always a fresh empty bag.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceUploadOrderDetailsRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public IPaymentDeviceOrderDetailsSdk OrderDetails { get; private set; }

    public PaymentDeviceUploadOrderDetailsRequestSdk(OrderSdk order, IPaymentDeviceOrderDetailsSdk orderedDetails) :
      base(order)
    {
      this.OrderDetails = orderedDetails;
    }
  }
}
