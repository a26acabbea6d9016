using Syrator.Gift.Svs.Data;
using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The Response class.
  /// </summary>
  [JsonObject]
  internal abstract class Response {
    /// <summary>
    /// The message
    /// </summary>
    private readonly Message _message;

    /// <summary>
    /// Gets the card balance amount for the batch reporting response messages.
    /// </summary>
    /// <value>The amount.</value>
    public decimal Amount {
      // Turns the transaction amount field into a decimal through SvsHelper.GetAmount; it is zero
      // when the reply has no amount field.
      get { return SvsHelper.GetAmount(_message.AmountTransaction); }
    }

    /// <summary>
    /// Gets the balance amount.
    /// </summary>
    /// <value>The amount.</value>
    public decimal Balance {
      // Taken from field 5, which is only filled when the reply sets that bit; otherwise it is
      // zero.
      get { return SvsHelper.GetAmount(_message.AmountRemainingBalance); }
    }

    /// <summary>
    /// Gets the transaction number.
    /// </summary>
    /// <value>The transaction number.</value>
    public uint TransactionNumber {
      // The trace number returned in the reply, which can be matched with the number sent in the
      // request.
      get { return _message.SystemsTraceAuditNumber; }
    }

    /// <summary>
    /// Gets the response code.
    /// </summary>
    /// <value>The response code.</value>
    internal ResponseCode Code {
      get { return _message.SvsResponseCode; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Response"/> class.
    /// </summary>
    /// <param name="messageType">Type of the message.</param>
    protected Response(MessageType messageType) {
      _message = new Message(messageType);
    }

    /// <summary>
    /// Reads the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    internal void Read(MessageData data) {
      _message.Read(data);
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString() {
      // Returns the full message dump, which includes card and track data.
      return _message?.ToString();
    }      
  }
}
