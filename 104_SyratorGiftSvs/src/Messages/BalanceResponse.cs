using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The BalanceResponse class.
  /// </summary>
  [JsonObject]
  internal class BalanceResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="BalanceResponse"/> class.
    /// </summary>
    public BalanceResponse()
      : base(MessageType.BalanceResponse) {
    }
  }
}
