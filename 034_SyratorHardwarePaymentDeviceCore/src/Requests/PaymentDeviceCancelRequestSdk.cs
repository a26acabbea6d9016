/*
 * Cancel request for an order, with a flag saying whether the cancel is aimed at getting customer
 * information.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceCancelRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public bool IsCancelingGetCustomerInformation { get; }

    /// <summary>
    /// additionalData comes before the flag, so a caller that sets only the flag must name the
    /// argument or pass null for the data.
    /// </summary>
    public PaymentDeviceCancelRequestSdk(OrderSdk order, AdditionalData additionalData = null, bool isCancelingGetCustomerInformation = false) :
      base(order, additionalData)
    {
      this.IsCancelingGetCustomerInformation = isCancelingGetCustomerInformation;
    }
  }
}
