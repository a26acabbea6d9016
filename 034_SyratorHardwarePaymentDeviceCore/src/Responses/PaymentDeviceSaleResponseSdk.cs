using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  /// <summary>
  /// Result of a sale; most card fields are set by the driver after construction.
  /// </summary>
  public class PaymentDeviceSaleResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// AccountNumber set from TrxnDetail.accountNumber after Safetec Sale complete.
    /// </summary>
    public string AccountNumber { get; set; }
    /// <summary>
    /// Total charged, including any tip, as GetAmountWithoutTip assumes.
    /// </summary>
    public decimal Amount { get; set; }
    /// <summary>
    /// AuthorizationCode set from TrxnDetail.AuthCode after Safetec Sale complete.
    /// </summary>
    public string AuthorizationCode { get; set; }
    /// <summary>
    /// CardData is a 64-character string that contains the unique identifier 
    /// of the last card that was read for a transaction, which is assigned by 
    /// a card provider. This is important because this is going to help with 
    /// corporate pay accounts identified by masked the same but with different card data.
    /// </summary>
    public string CardData { get; set; }
    public string Cardholder { get; set; }
    /// <summary>
    /// Store CardInputMethod if the user swiped the card.
    /// </summary>
    public string CardInputMethod { get; set; }
    public CardTypeSdk CardType { get; set; }
    /// <summary>
    /// CardToken can be used in cases where an already tokenized card
    /// is used (e.g. X series payment).
    /// <remarks>For each X purchase, the card data will arrive as card token</remarks>
    /// </summary>
    public string CardToken { get; set; }
    /// <summary>
    /// True when CardData holds any text; it says nothing about whether the other fields are
    /// filled.
    /// </summary>
    public bool ContainsCardDataOnly => !string.IsNullOrEmpty(CardData);
    /// <summary>
    /// Kept as text in whatever format the driver returns.
    /// </summary>
    public string ExpirationDate { get; set; }
    public string MaskedCardNumber { get; set; }
    public PaymentDevicePaymentTypeSdk PaymentType { get; set; }
    /// <summary>
    /// To store tips entered in dialog in Safetec.
    /// </summary>
    public decimal TipAmount { get; set; }
    /// <summary>
    /// The id for each transaction. Needed to void payments.
    /// </summary>
    public string TransactionId { get; set; }
    /// <summary>
    /// Raw JSON response.
    /// </summary>
    public string RawResponse { get; set; }
    /// <summary>
    /// Reference number of transaction
    /// </summary>
    public string ReferenceNumber { get; set; }
    /// <summary>
    /// RequestID for get card data
    /// </summary>
    public string RequestId { get; set; }
    /// <summary>
    /// Order Number on Invoice 
    /// </summary>
    public string InvoiceNumber { get; set; }
    /// <summary>
    /// Set OnErrorRetry to true when there's a need to void the payment when we get an error
    /// </summary>
    public bool OnErrorRetry { get; }
    /// <summary>
    /// Text for the receipt printer; null when none was returned.
    /// </summary>
    public string PrintData { get; set; }

    /// <summary>
    /// Signature captured when HEX protocol is used.
    /// String starts with "Base64:" prefix prior to signature.
    /// Ex. "Base64:{signature...}"
    /// </summary>
    public string Signature { get; set; }
    /// <summary>
    /// MIME type of signature (Ex. "image/png"). 
    /// Set only when Signature is not null.
    /// </summary>
    public string SignatureMimeType { get; set; }

    /// <summary>
    /// Message form; OnErrorRetry stays false.
    /// </summary>
    public PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, message, additionalData)
    {
      this.PrintData = printData;
    }

    /// <summary>
    /// Only this constructor can set OnErrorRetry, as the property has no setter.
    /// </summary>
    public PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, bool onErrorRetry, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, message, additionalData)
    {
      this.OnErrorRetry = onErrorRetry;
      this.PrintData = printData;
    }

    /// <summary>
    /// No message; fields are set afterwards.
    /// </summary>
    public PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, null, additionalData)
    {
      this.PrintData = printData;
    }

    /// <summary>
    /// Get Amount without the tip. Call this method when tip has been added, stored in TipAmount
    /// and if needed you need to send the SaleAmount.
    /// </summary>
    /// <returns>Sale amount without tip.</returns>
    public decimal GetAmountWithoutTip()
    {
      // E.g. Amount 25.00 with TipAmount 5.00 gives 20.00; if Amount was never set, the result is
      // negative.
      return this.Amount - this.TipAmount;
    }
  }
}
