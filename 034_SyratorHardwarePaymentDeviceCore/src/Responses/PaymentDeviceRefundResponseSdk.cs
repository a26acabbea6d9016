using System;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  /// <summary>
  /// Result of a refund; apart from Amount and PrintData, fields are set by the driver after
  /// construction.
  /// </summary>
  public class PaymentDeviceRefundResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// AccountNumber set from TrxnDetail.accountNumber after Safetec Sale complete.
    /// </summary>
    public string AccountNumber { get; set; }
    /// <summary>
    /// Stays zero unless the amount constructor is used or it is set later.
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
    /// A DateTime here, while the sale response keeps ExpirationDate as a string, so values cannot
    /// be copied between them directly.
    /// </summary>
    public DateTime ExpirationDate { get; set; }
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
    /// Text for the receipt printer; null when none was returned.
    /// </summary>
    public string PrintData { get; set; }

    /// <summary>
    /// Error form with a message; Amount stays zero.
    /// </summary>
    public PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, message, additionalData)
    {
      this.PrintData = printData;
    }

    /// <summary>
    /// Success form that carries the refunded amount.
    /// </summary>
    public PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk resultCode, decimal amount, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, null, additionalData)
    {
      this.Amount = amount;
      this.PrintData = printData;
    }

    /// <summary>
    /// No message and no amount; set the fields afterwards.
    /// </summary>
    public PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null, string printData = null) :
      base(resultCode, null, additionalData)
    {
      this.PrintData = printData;
    }
  }
}
