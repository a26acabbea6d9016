using System;

using Syrator.Gift.Svs.Data;
using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The Message class.
  /// </summary>
  [JsonObject]
  internal class Message {
    /// <summary>
    /// The amount digits.
    /// </summary>
    private const byte AmountDigits = 12;
    /// <summary>
    /// The card balance characters.
    /// </summary>
    private const byte CardBalanceCharacters = 6;
    /// <summary>
    /// The conversion rate transaction digits.
    /// </summary>
    private const byte ConversionRateTransactionDigits = 8;
    /// <summary>
    /// The currency code digits.
    /// </summary>
    private const byte CurrencyCodeDigits = 3;
    /// <summary>
    /// The date digits.
    /// </summary>
    private const byte DateDigits = 4;
    /// <summary>
    /// The invoice number characters.
    /// </summary>
    private const byte InvoiceNumberCharacters = 8;
    /// <summary>
    /// The message type digits.
    /// </summary>
    private const byte MessageTypeDigits = 4;
    /// <summary>
    /// The pin data characters.
    /// </summary>
    private const byte PinDataCharacters = 8;
    /// <summary>
    /// The processing code digits.
    /// </summary>
    private const byte ProcessingCodeDigits = 6;
    /// <summary>
    /// The response code digits.
    /// </summary>
    private const byte ResponseCodeDigits = 2;
    /// <summary>
    /// The service flags characters.
    /// </summary>
    private const byte ServiceFlagsCharacters = 3;
    /// <summary>
    /// The store division number characters.
    /// </summary>
    private const byte StoreDivisionNumberCharacters = 15;
    /// <summary>
    /// The system trace audit number digits.
    /// </summary>
    private const byte SystemsTraceAuditNumberDigits = 6;
    /// <summary>
    /// The SVS merchant number digits.
    /// </summary>
    private const byte SvsMerchantNumberDigits = 6;
    /// <summary>
    /// The time digits.
    /// </summary>
    private const byte TimeDigits = 6;

    /// <summary>
    /// The account remaing balance
    /// </summary>
    private ulong _accountRemaingBalance;
    /// <summary>
    /// The balance
    /// </summary>
    private uint _cardBalance;
    /// <summary>
    /// The conversion rate transaction
    /// </summary>
    private uint _conversionRateTransaction;
    /// <summary>
    /// The currency code cardholder account
    /// </summary>
    private CurrencyCode _currencyCodeCardholderAccount;
    /// <summary>
    /// The end of validity date
    /// </summary>
    private string _endOfValidityDate;
    /// <summary>
    /// The response code
    /// </summary>
    private ResponseCode _svsResponseCode;
    /// <summary>
    /// The type
    /// </summary>
    private readonly MessageType _type;

    /// <summary>
    /// Gets the amount remaining balance. = field 5 cardholder account or card balance, depend on request/response
    /// </summary>
    /// <value>The amount remaining balance.</value>
    internal ulong AmountRemainingBalance {
      get { return _accountRemaingBalance; }
    }

    /// <summary>
    /// Gets or sets the amount transaction. = field 4
    /// </summary>
    /// <value>The amount transaction.</value>
    internal ulong AmountTransaction { get; set; }

    /// <summary>
    /// Gets or sets the bit map. = field 1
    /// </summary>
    /// <value>The bit map.</value>
    internal BitFields BitMap { get; set; }

    /// <summary>
    /// Gets or sets the bit map extended. = field 128
    /// </summary>
    /// <value>The bit map extended.</value>
    internal BitFields2 BitMapExtended { get; set; }

    /// <summary>
    /// Gets the card balance.
    /// </summary>
    /// <value>The card balance.</value>
    internal uint CardBalance {
      get { return _cardBalance; }
    }

    /// <summary>
    /// Gets the conversion rate transaction.
    /// </summary>
    /// <value>The conversion rate transaction.</value>
    internal uint ConversionRateTransaction {
      get { return _conversionRateTransaction; }
    }

    /// <summary>
    /// Gets the currency code cardholder account. = field 9
    /// </summary>
    /// <value>The currency code cardholder account.</value>
    internal CurrencyCode CurrencyCodeCardholderAccount {
      get { return _currencyCodeCardholderAccount; }
    }

    /// <summary>
    /// Gets or sets the currency code transaction. = field 51
    /// </summary>
    /// <value>The currency code transaction.</value>
    internal CurrencyCode CurrencyCodeTransaction { get; set; }

    /// <summary>
    /// Gets or sets the date local transaction. = field 14
    /// </summary>
    /// <value>The date local transaction.</value>
    internal ushort DateLocalTransaction { get; set; }

    /// <summary>
    /// Gets the end of validity date.
    /// </summary>
    /// <value>The end of validity date.</value>
    internal string EndOfValidityDate {
      get { return _endOfValidityDate; }
    }

    /// <summary>
    /// Gets or sets the invoice number. = field 26
    /// </summary>
    /// <value>The invoice number.</value>
    internal string InvoiceNumber { get; set; }

    /// <summary>
    /// Gets or sets the pin data.
    /// </summary>
    /// <value>The pin data.</value>
    internal string PinData { get; set; }

    /// <summary>
    /// Gets or sets the PAN. = field 2
    /// </summary>
    /// <value>The PAN.</value>
    internal ulong PrimaryAccountNumber { get; set; }

    /// <summary>
    /// Gets or sets the processing code. = field 3
    /// </summary>
    /// <value>The processing code.</value>
    internal ProcessingCode ProcessingCode { get; set; }

    /// <summary>
    /// Gets the response code. = field 39
    /// </summary>
    /// <value>The response code.</value>
    internal ResponseCode SvsResponseCode {
      get { return _svsResponseCode; }
    }

    /// <summary>
    /// Gets or sets the SVS merchant number. = field 43
    /// </summary>
    /// <value>The SVS merchant number.</value>
    internal ulong SvsMerchantNumber { get; set; }

    /// <summary>
    /// Gets or sets the service flags. = field 30
    /// </summary>
    /// <value>The service flags.</value>
    internal string ServiceFlags { get; set; }

    /// <summary>
    /// Gets or sets the system trace audit number. = field 28
    /// </summary>
    /// <value>The system trace audit number.</value>
    internal uint SystemsTraceAuditNumber { get; set; }

    /// <summary>
    /// Gets or sets the store division number. = field 27
    /// </summary>
    /// <value>The store division number.</value>
    internal string StoreDivisionNumber { get; set; }

    /// <summary>
    /// Gets or sets the terminal transaction identifier. = field 41
    /// </summary>
    /// <value>The terminal transaction identifier.</value>
    internal string TerminalTransactionId { get; set; }

    /// <summary>
    /// Gets or sets the time local transaction. = field 15
    /// </summary>
    /// <value>The time local transaction.</value>
    internal uint TimeLocalTransaction { get; set; }

    /// <summary>
    /// Gets or sets the track1 data. = field 22
    /// </summary>
    /// <value>The track1 data.</value>
    internal string Track1Data { get; set; }

    /// <summary>
    /// Gets or sets the track2 data. = field 45
    /// </summary>
    /// <value>The track2 data.</value>
    internal string Track2Data { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Message"/> class.
    /// </summary>
    /// <param name="type">The type.</param>
    internal Message(MessageType type) {
      _type = type;
    }

    /// <summary>
    /// Reads the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <exception cref="InvalidOperationException"></exception>
    internal void Read(Data.MessageData data) {
      // The first field is the message type as text; a response of any other type is rejected
      // before the bitmap is read, so a reply can only be parsed into the class built for its
      // type.
      if(Int32.Parse(data.ReadFixed(MessageTypeDigits)) != (int)_type) {
        throw new InvalidOperationException();
      }

      // The primary bitmap always follows the type. Each field after it is read only when its bit
      // is set, and fields must be taken in this fixed order because none of them carries a tag.
      BitMap = (BitFields)data.ReadInt64();
      if(this.BitMap.HasFlag(BitFields.BitMapExtended)) {
        // The extended bitmap sits directly after the primary one and is present only when its bit
        // is set in the primary bitmap.
        BitMapExtended = (BitFields2)data.ReadInt64();
      }

      if(this.BitMap.HasFlag(BitFields.PrimaryAccountNumber)) {
        // The PAN is read as a variable-length field with a one-part length prefix and lands in a
        // ulong, so leading zeros of the card number are not kept.
        this.PrimaryAccountNumber = data.ReadVariable1();
      }

      if(this.BitMap.HasFlag(BitFields.ProcessingCode)) {
        this.ProcessingCode = (ProcessingCode)data.ReadBcd(ProcessingCodeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.AmountTransaction)) {
        this.AmountTransaction = data.ReadBcd(AmountDigits);
      }

      if(this.BitMap.HasFlag(BitFields.AmountRemainingBalance)) {
        // Field 5 holds the remaining balance in a reply; it is read here but never written, so
        // requests cannot carry it.
        this._accountRemaingBalance = data.ReadBcd(AmountDigits);
      }

      if(this.BitMap.HasFlag(BitFields.ConversionRateTransaction)) {
        // Conversion rate, card balance, response code, end of validity date and cardholder
        // account currency are read-only fields: Write never emits them.
        this._conversionRateTransaction = (uint)data.ReadBcd(ConversionRateTransactionDigits);
      }

      if(this.BitMap.HasFlag(BitFields.SystemsTraceAuditNumber)) {
        this.SystemsTraceAuditNumber = (uint)data.ReadBcd(SystemsTraceAuditNumberDigits);
      }

      if(this.BitMap.HasFlag(BitFields.TimeLocalTransaction)) {
        this.TimeLocalTransaction = (uint)data.ReadBcd(TimeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.DateLocalTransaction)) {
        this.DateLocalTransaction = (ushort)data.ReadBcd(DateDigits);
      }

      if(this.BitMap.HasFlag(BitFields.SvsMerchantNumber)) {
        this.SvsMerchantNumber = data.ReadVariable1();
      }

      if(this.BitMap.HasFlag(BitFields.CardBalance)) {
        // The card balance is plain text digits, unlike the BCD amounts; a non-numeric value makes
        // UInt32.Parse throw.
        this._cardBalance = UInt32.Parse(data.ReadFixed(CardBalanceCharacters));
      }

      if(this.BitMap.HasFlag(BitFields.SvsResponseCode)) {
        // The response code is two text digits parsed into a byte; values with no ResponseCode
        // member still cast without error.
        this._svsResponseCode = (ResponseCode)Byte.Parse(data.ReadFixed(ResponseCodeDigits));
      }

      if(this.BitMap.HasFlag(BitFields.ServiceFlags)) {
        // Service flags, invoice number and store division number are fixed width; the true
        // argument is passed on both read and write so padding is handled the same way in each
        // direction.
        this.ServiceFlags = data.ReadFixed(ServiceFlagsCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.InvoiceNumber)) {
        this.InvoiceNumber = data.ReadFixed(InvoiceNumberCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.StoreDivisionNumber)) {
        this.StoreDivisionNumber = data.ReadFixed(StoreDivisionNumberCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.EndOfValidityDate)) {
        this._endOfValidityDate = data.ReadVariable2();
      }

      if(this.BitMap.HasFlag(BitFields.TerminalTransactionId)) {
        this.TerminalTransactionId = data.ReadVariable2();
      }

      if(this.BitMap.HasFlag(BitFields.CurrencyCodeTransaction)) {
        this.CurrencyCodeTransaction = (CurrencyCode)data.ReadBcd(CurrencyCodeDigits);
      }

      // The cardholder account currency follows the transaction currency in this order; swapping
      // these reads would put each code in the other property.
      if(this.BitMap.HasFlag(BitFields.CurrentCodeCardholderAccount)) {
        this._currencyCodeCardholderAccount = (CurrencyCode)data.ReadBcd(CurrencyCodeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.PinData)) {
        // PIN data is read without the flag the other fixed text fields use, matching how Write
        // emits it.
        PinData = data.ReadFixed(PinDataCharacters);
      }
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString() {
      // AmountTransaction appears twice in this dump. The card number shows only its last four
      // digits, and PIN data and track data are masked.
      return string.Format("MessageType: {0} ({1})", (int)_type, _type.ToString()) + Environment.NewLine +
           "AmountRemainingBalance: " + this.AmountRemainingBalance.ToString() + Environment.NewLine +
           "AmountTransaction: " + this.AmountTransaction.ToString() + Environment.NewLine +
           string.Format("BitMapExtended: {0} ({1})", (long)this.BitMapExtended, this.BitMapExtended.ToString()) + Environment.NewLine +
           "CardBalance: " + this.CardBalance.ToString() + Environment.NewLine +
           "ConversionRateTransaction: " + this.ConversionRateTransaction.ToString() + Environment.NewLine +
           string.Format("CurrencyCodeCardholderAccount: {0} ({1})", (int)this.CurrencyCodeCardholderAccount, this.CurrencyCodeCardholderAccount.ToString()) + Environment.NewLine +
           string.Format("CurrencyCodeTransaction: {0} ({1})", (int)this.CurrencyCodeTransaction, this.CurrencyCodeTransaction.ToString()) + Environment.NewLine +
           "DateLocalTransaction: " + this.DateLocalTransaction.ToString() + Environment.NewLine +
           "AmountTransaction: " + this.AmountTransaction.ToString() + Environment.NewLine +
           "EndOfValidityDate: " + this.EndOfValidityDate + Environment.NewLine +
           "InvoiceNumber: " + this.InvoiceNumber + Environment.NewLine +
           "PinData: " + Mask(this.PinData, 0) + Environment.NewLine +
           "PrimaryAccountNumber: " + Mask(this.PrimaryAccountNumber.ToString(), 4) + Environment.NewLine +
           string.Format("ProcessingCode: {0} ({1})", (int)this.ProcessingCode, this.ProcessingCode.ToString()) + Environment.NewLine +
           string.Format("SvsResponseCode: {0} ({1})", (int)this.SvsResponseCode, this.SvsResponseCode.ToString()) + Environment.NewLine +
           "SvsMerchantNumber: " + this.SvsMerchantNumber.ToString() + Environment.NewLine +
           "ServiceFlags: " + this.ServiceFlags + Environment.NewLine +
           "SystemsTraceAuditNumber: " + this.SystemsTraceAuditNumber.ToString() + Environment.NewLine +
           "StoreDivisionNumber: " + this.StoreDivisionNumber + Environment.NewLine +
           "TerminalTransactionId: " + this.TerminalTransactionId + Environment.NewLine +
           "TimeLocalTransaction: " + this.TimeLocalTransaction.ToString() + Environment.NewLine +
           "Track1Data: " + Mask(this.Track1Data, 0) + Environment.NewLine +
           "Track2Data: " + Mask(this.Track2Data, 0) + Environment.NewLine;
    }

    /// <summary>
    /// Masks a value for display, keeping only the given number of trailing characters.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="visible">The number of trailing characters to keep.</param>
    /// <returns>The masked value.</returns>
    private static string Mask(string value, int visible) {
      if(string.IsNullOrEmpty(value)) {
        return value;
      }
      if(value.Length <= visible || visible <= 0) {
        return "****";
      }
      return new string('*', value.Length - visible) + value.Substring(value.Length - visible);
    }

    /// <summary>
    /// Writes the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    internal void Write(Data.MessageData data) {
      // The type is written as its numeric value ("d" format) so Read on the other side can parse
      // it with Int32.Parse.
      data.WriteFixed(this._type.ToString("d"), MessageTypeDigits);

      // The bitmap is written before any field and decides which fields follow; every field
      // written below must have its bit set or the receiver will misalign.
      data.WriteInt64((long)this.BitMap);

      if(this.BitMap.HasFlag(BitFields.BitMapExtended)) {
        data.WriteInt64((long)this.BitMapExtended);
      }

      if(this.BitMap.HasFlag(BitFields.PrimaryAccountNumber)) {
        data.WriteVariable1(this.PrimaryAccountNumber);
      }

      if(this.BitMap.HasFlag(BitFields.ProcessingCode)) {
        data.WriteBcd((ulong)this.ProcessingCode, ProcessingCodeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.AmountTransaction)) {
        data.WriteBcd(this.AmountTransaction, AmountDigits);
      }

      if(this.BitMap.HasFlag(BitFields.SystemsTraceAuditNumber)) {
        data.WriteBcd(this.SystemsTraceAuditNumber, SystemsTraceAuditNumberDigits);
      }

      if(this.BitMap.HasFlag(BitFields.TimeLocalTransaction)) {
        data.WriteBcd(this.TimeLocalTransaction, TimeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.DateLocalTransaction)) {
        data.WriteBcd(this.DateLocalTransaction, DateDigits);
      }

      if(this.BitMap.HasFlag(BitFields.SvsMerchantNumber)) {
        // Unlike the PAN, the merchant number is written with a digit count of six, so it is
        // expected to fit in six digits.
        data.WriteVariable1(this.SvsMerchantNumber, SvsMerchantNumberDigits);
      }

      if(this.BitMap.HasFlag(BitFields.Track2Data)) {
        // Track 2 is limited to 37 characters and track 1 to 76; longer values throw before
        // anything for that field is written, leaving the data partly filled.
        if(this.Track2Data.Length > 37) {
          throw new ArgumentException();
        }

        data.WriteVariable1(this.Track2Data);
      }

      if(this.BitMap.HasFlag(BitFields.ServiceFlags)) {
        if(this.ServiceFlags.Length > ServiceFlagsCharacters) {
          throw new ArgumentException();  
        }
        // Each fixed text field is checked against its width first, so an over-long value fails
        // instead of being cut.
        data.WriteFixed(this.ServiceFlags, ServiceFlagsCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.InvoiceNumber)) {
        if(this.InvoiceNumber.Length > InvoiceNumberCharacters) {
          throw new ArgumentException();  
        }
        data.WriteFixed(this.InvoiceNumber, InvoiceNumberCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.StoreDivisionNumber)) {
        if(this.StoreDivisionNumber.Length > StoreDivisionNumberCharacters) {
          throw new ArgumentException();  
        }
        data.WriteFixed(this.StoreDivisionNumber, StoreDivisionNumberCharacters, true);
      }

      if(this.BitMap.HasFlag(BitFields.Track1Data)) {
        if(this.Track1Data.Length > 76) {
          throw new ArgumentException();
        }
        data.WriteVariable2(this.Track1Data);
      }

      if(this.BitMap.HasFlag(BitFields.TerminalTransactionId)) {
        if(this.TerminalTransactionId.Length > 19) {
          throw new ArgumentException();
        }

        data.WriteVariable2(this.TerminalTransactionId);
      }

      if(this.BitMap.HasFlag(BitFields.CurrencyCodeTransaction)) {
        data.WriteBcd((ulong)this.CurrencyCodeTransaction, CurrencyCodeDigits);
      }

      if(this.BitMap.HasFlag(BitFields.PinData)) {
        if(this.PinData.Length > PinDataCharacters) {
          throw new ArgumentException();
        }
        data.WriteFixed(this.PinData, PinDataCharacters);
      }

      // The length is written last because it depends on every field above; calling Write again on
      // the same data would append a second message.
      data.WriteLength();
    }
  }
}
