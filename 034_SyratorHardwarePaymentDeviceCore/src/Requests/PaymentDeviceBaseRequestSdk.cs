/*
 * Common base for every device request. It holds the order and an AdditionalData bag that is never
 * null after construction, while the order itself may be null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public abstract class PaymentDeviceBaseRequestSdk
  {
    public OrderSdk Order { get; }
    public AdditionalData AdditionalData { get; }

    protected PaymentDeviceBaseRequestSdk(OrderSdk order, AdditionalData additionalData = null)
    {
      // When the caller omits extra data, an empty bag is made, so handlers can add or read keys
      // without a null check.
      if (additionalData == null)
        this.AdditionalData = new AdditionalData();
      else
        this.AdditionalData = additionalData;

      this.Order = order;
    }
  }
}
