using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The RedemptionResponse class.
  /// </summary>
  [JsonObject]
  internal class RedemptionResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="RedemptionResponse"/> class.
    /// </summary>
    public RedemptionResponse()
      : base(MessageType.AmountResponse) {
    }
  }
}
