using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  /// <summary>
  /// Result of a void; the fields other than PrintData are set after construction.
  /// </summary>
  public class PaymentDeviceVoidResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// Read-only, unlike the sale and refund responses, so it can only be set through a
    /// constructor.
    /// </summary>
    public string PrintData { get; }

    /// <summary>
    /// AccountNumber set from TrxnDetail.accountNumber after Safetec Sale complete.
    /// </summary>
    public string AccountNumber { get; set; }
    /// <summary>
    /// AuthorizationCode set from TrxnDetail.AuthCode after Safetec Sale complete.
    /// </summary>
    public string AuthorizationCode { get; set; }

    /// <summary>
    /// The id for each transaction. Needed to void payments.
    /// </summary>
    public string TransactionId { get; set; }
    /// <summary>
    /// RequestID for get card data
    /// </summary>
    public string RequestId { get; set; }
    /// <summary>
    /// Order Number on Invoice 
    /// </summary>
    public string InvoiceNumber { get; set; }
    /// <summary>
    /// Raw JSON response.
    /// </summary>
    public string RawResponse { get; set; }
    /// <summary>
    /// Reference number of transaction
    /// </summary>
    public string ReferenceNumber { get; set; }
    public string CardHolderName { get; set; }
    /// <summary>
    /// Holds a payment type, not a card type, despite its name.
    /// </summary>
    public PaymentDevicePaymentTypeSdk CardType { get; set; }

    /// <summary>
    /// Message form.
    /// </summary>
    public PaymentDeviceVoidResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, message, additionalData)
    {
      this.PrintData = printData;
    }

    /// <summary>
    /// No message; Message stays null.
    /// </summary>
    public PaymentDeviceVoidResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, null, additionalData)
    {
      this.PrintData = printData;
    }
  }
}
