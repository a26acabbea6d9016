using System;

using Syrator.Gift.Svs.Data;
using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The ReloadRequest class.
  /// </summary>
  [JsonObject]
  internal class ReloadRequest : Request {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReloadRequest"/> class.
    /// </summary>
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
    /// <param name="transactionTime">The transaction time.</param>
    internal ReloadRequest(string merchantNumber, string storeNumber, string divisionNumber, string cardNumber,
        string track1, string track2, string securityCode, decimal amount, int terminalNumber, string invoiceNumber,
        uint transactionNumber, string country, DateTime transactionTime)
      : base(MessageType.AmountRequest, ProcessingCode.CardReload, merchantNumber, storeNumber, divisionNumber,
          cardNumber, track1, track2, securityCode, amount, terminalNumber, invoiceNumber, transactionNumber, country,
          transactionTime, "") {
    }
  }
}
