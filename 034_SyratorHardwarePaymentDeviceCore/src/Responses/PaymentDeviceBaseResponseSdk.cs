using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  /// <summary>
  /// Common result for every terminal call; derived responses add the data for their own operation.
  /// </summary>
  public class PaymentDeviceBaseResponseSdk
  {
    public AdditionalData AdditionalData { get; }
    public PaymentDeviceResultCodeSdk ResultCode { get; }
    public string Message { get; }

    /// <summary>
    /// ResponseText will store CloseBatchResponse from Safetec.
    /// </summary>
    public string ResponseText { get; }

    /// <summary>
    /// ApprovedAmount will store approvedAmount from Safetec. approvedAmount is set
    /// when ResultCode is DialogTransactionPartialAuthResult, and holds the amount that 
    /// was partially approved.
    /// </summary>
    public decimal ApprovedAmount { get; set; }

    /// <summary>
    /// AdditionalData is not replaced when null, unlike requests, so readers must check it for
    /// null; ResponseText defaults to an empty string, not null.
    /// </summary>
    public PaymentDeviceBaseResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null, string responseText = "", decimal approvedAmount = 0)
    {
      AdditionalData = additionalData;
      ResultCode = resultCode;
      Message = message;
      ResponseText = responseText;
      // Stays zero unless a partial approval sets it.
      ApprovedAmount = approvedAmount;
    }
  }
}
