using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The CashOutResponse class.
  /// </summary>
  [JsonObject]
  internal class CashOutResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="CashOutResponse"/> class.
    /// </summary>
    public CashOutResponse()
      : base(MessageType.AmountResponse) {
    }
  }
}
