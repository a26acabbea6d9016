using System;

using Syrator.Gift.Svs.Data;
using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The Request class.
  /// </summary>
  [JsonObject]
  internal class Request {
    /// <summary>
    /// The created time
    /// </summary>
    private readonly DateTime _createdTime;
    /// <summary>
    /// The message
    /// </summary>
    private readonly Message _message;
    /// <summary>
    /// The transaction time
    /// </summary>
    private readonly DateTime _localTransactionTime;

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <value>The message.</value>
    internal Message Message {
      get { return _message; }
    }

    /// <summary>
    /// Gets the created time.
    /// </summary>
    /// <value>The created time.</value>
    internal DateTime CreatedTime {
      get { return _createdTime; }
    }

    /// <summary>
    /// Gets the transaction time.
    /// </summary>
    /// <value>The transaction time.</value>
    internal DateTime LocalTransactionTime {
      get { return _localTransactionTime; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Request"/> class.
    /// </summary>
    /// <param name="messageType">Type of the message.</param>
    /// <param name="originalMessage">The original message.</param>
    /// <param name="transactionTime">The transaction time.</param>
    protected Request(MessageType messageType, Message originalMessage, DateTime transactionTime) {
      // A copy of the earlier message with the same card, amount, trace number and texts, but a
      // fresh time and date. Response-only values such as the balance and response code are not
      // carried over.
      _message = new Message(messageType) {
        BitMap = originalMessage.BitMap,
        PrimaryAccountNumber = originalMessage.PrimaryAccountNumber,
        ProcessingCode = originalMessage.ProcessingCode,
        AmountTransaction = originalMessage.AmountTransaction,
        SystemsTraceAuditNumber = originalMessage.SystemsTraceAuditNumber,
        TimeLocalTransaction = SvsHelper.GetTime(transactionTime),
        DateLocalTransaction = SvsHelper.GetDate(transactionTime),
        SvsMerchantNumber = originalMessage.SvsMerchantNumber,
        Track2Data = originalMessage.Track2Data,
        InvoiceNumber = originalMessage.InvoiceNumber,
        StoreDivisionNumber = originalMessage.StoreDivisionNumber,
        Track1Data = originalMessage.Track1Data,
        TerminalTransactionId = originalMessage.TerminalTransactionId,
        CurrencyCodeTransaction = originalMessage.CurrencyCodeTransaction,
        PinData = originalMessage.PinData,
      };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Request"/> class.
    /// </summary>
    /// <param name="messageType">Type of the message.</param>
    /// <param name="processingCode">The processing code.</param>
    /// <param name="merchantNumber">The merchant number.</param>
    /// <param name="storeNumber">The store number.</param>
    /// <param name="divisionNumber">The division number.</param>
    /// <param name="cardNumber">The card number.</param>
    /// <param name="track1">The track1 data.</param>
    /// <param name="track2">The track2 data.</param>
    /// <param name="securityCode">The security code.</param>
    /// <param name="amount">The amount.</param>
    /// <param name="terminalNumber">The terminal number.</param>
    /// <param name="invoiceNumber">The invoice number.</param>
    /// <param name="transactionNumber">The transaction number.</param>
    /// <param name="country">The country code.</param>
    /// <param name="localTransactionTime">The local transaction time.</param>
    protected Request(MessageType messageType, ProcessingCode processingCode, string merchantNumber,
        string storeNumber, string divisionNumber, string cardNumber, string track1, string track2, string securityCode,
        decimal amount, int terminalNumber, string invoiceNumber, uint transactionNumber, string country,
        DateTime localTransactionTime, string cvv = "") {
      // Kept in UTC so a reversal can work out how much real time has passed since this request,
      // whatever the local time zone.
      this._createdTime = DateTime.UtcNow;
      this._localTransactionTime = localTransactionTime;
      
      // Base set of fields every request sends; track, terminal id and PIN bits are added below
      // only when their data is present. UInt64.Parse throws on a card or merchant number that is
      // not all digits, and on an empty one.
      this._message = new Message(messageType) {
        BitMap = BitFields.BitMapExtended | BitFields.PrimaryAccountNumber | BitFields.ProcessingCode 
                            | BitFields.AmountTransaction | BitFields.SystemsTraceAuditNumber 
                            | BitFields.TimeLocalTransaction | BitFields.DateLocalTransaction 
                            | BitFields.SvsMerchantNumber | BitFields.InvoiceNumber 
                            | BitFields.StoreDivisionNumber | BitFields.CurrencyCodeTransaction,

        PrimaryAccountNumber = UInt64.Parse(cardNumber),
        ProcessingCode = processingCode,
        AmountTransaction = SvsHelper.GetAmount(amount),
        SystemsTraceAuditNumber = transactionNumber,
        TimeLocalTransaction = SvsHelper.GetTime(localTransactionTime),
        DateLocalTransaction = SvsHelper.GetDate(localTransactionTime),
        SvsMerchantNumber = UInt64.Parse(merchantNumber),
      };

      if(!String.IsNullOrEmpty(track2)) {
        this._message.BitMap |= BitFields.Track2Data;
        this._message.Track2Data = track2;
      }

      // The invoice number field carries the terminal number, and the invoiceNumber argument goes
      // into the terminal transaction id below.
      this._message.InvoiceNumber = terminalNumber.ToString();
      this._message.StoreDivisionNumber = SvsHelper.GetStoreDivisionNumber(storeNumber, divisionNumber);

      // Track 1 is sent only when no track 2 is given, so a message never carries both tracks.
      if(!String.IsNullOrEmpty(track1) && String.IsNullOrEmpty(track2)) {
        this._message.BitMap |= BitFields.Track1Data;
        this._message.Track1Data = track1;
      }

      if(!String.IsNullOrEmpty(invoiceNumber)) {
        this._message.BitMap |= BitFields.TerminalTransactionId;
        this._message.TerminalTransactionId = invoiceNumber;
      }

      // Only "CA", compared case-insensitively, selects Canadian dollars; any other country,
      // including null, gives US dollars.
      this._message.CurrencyCodeTransaction = String.Equals(country?.ToUpper(), "CA") ? CurrencyCode.Cad : CurrencyCode.Usd; 

      // A non-empty cvv sets the PIN data bit and fills PinData with the value returned by
      // SvsHelper.ValidatePinData.
      if (!String.IsNullOrEmpty(cvv)) {
        this._message.BitMap |= BitFields.PinData;
        this._message.PinData = SvsHelper.ValidatePinData(cvv);
      }

      // A security code sets the same PIN data bit, and fills PinData from the security code when
      // no cvv has been given.
      if (!String.IsNullOrEmpty(securityCode)) {
        this._message.BitMap |= BitFields.PinData;
        if (String.IsNullOrEmpty(cvv)) {
          this._message.PinData = SvsHelper.ValidatePinData(securityCode);
        }
      }
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString() {
      return this.Message.ToString() +
        "CreatedTime: " + this.CreatedTime.ToString() + Environment.NewLine +
        "LocalTransactionTime: " + this.LocalTransactionTime.ToString() + Environment.NewLine;
    }

    /// <summary>
    /// Writes the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    internal void Write(Data.MessageData data) {
      _message.Write(data);
    }
  }
}
