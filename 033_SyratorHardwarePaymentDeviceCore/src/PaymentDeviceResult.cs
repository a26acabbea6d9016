using System;
using System.Collections.Generic;
using System.Linq;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
  /// <summary>
  /// Contains the result of a payment device request
  /// </summary>
  public class PaymentDeviceResult
  {
    /// <summary>
    /// An exception that was thrown during a payment device request
    /// </summary>
    public Exception Exception { get; }

    /// <summary>
    /// The result code returned by the payment device
    /// </summary>
    public PaymentDeviceResultCode ResultCode { get; }

    /// <summary>
    /// Additional data about the payment device request
    /// </summary>
    public IDictionary<string, object> ResultData { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PaymentDeviceResult"/> class.
    /// </summary>
    /// <param name="resultCode">The result code returned by the payment device</param>
    /// <param name="resultData">Additional data about the payment device request</param> 
    /// <param name="exception">An exception that was thrown during a payment device request</param>
    public PaymentDeviceResult(PaymentDeviceResultCode resultCode, IDictionary<string, object> resultData = null, Exception exception = null)
    {
      Exception  = exception;
      ResultCode = resultCode;

      // A null input gives an empty dictionary, so ResultData is never null and callers can call
      // ContainsKey without checks.
      if (resultData == null)
      {
        ResultData = new Dictionary<string, object>();
      }
      else
      {
        // A copy is taken so later changes to the caller's dictionary do not alter this result;
        // the values themselves are shared, and a null key in the input would throw here.
        ResultData = resultData.ToDictionary(i => i.Key, i => i.Value);
      }
    }
  }
}
