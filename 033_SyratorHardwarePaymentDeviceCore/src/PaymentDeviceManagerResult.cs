using System;
using System.Collections.Generic;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
  /// <summary>
  /// Contains the result of a Payment Device Manager request, including the status, any exception and accompanying data.
  /// </summary>
  public class PaymentDeviceManagerResult : PaymentDeviceResult
  {
    /// <summary>
    /// Contains status information about the device.
    /// </summary>
    public string Message { get; internal set; }

    /// <summary>
    /// Lines of custom data that should be printed on the payment receipt.
    /// </summary>
    public IList<string> PrintData { get; private set; } = new List<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PaymentDeviceManagerResult"/> class.
    /// </summary>
    /// <param name="resultCode">The result code returned by the Payment Device Manager</param>
    /// <param name="resultData">Additional data about the Payment Device Manager request</param> 
    /// <param name="exception">An exception that was thrown during an Payment Device Manager request</param>
    public PaymentDeviceManagerResult(PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Success, IDictionary<string, object> resultData = null, Exception exception = null)
      : base(resultCode, resultData, exception)
    {
    }
  }
}
