using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The CancellationResponse class.
  /// </summary>
  [JsonObject]
  internal class CancellationResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="CancellationResponse"/> class.
    /// </summary>
    public CancellationResponse()
      : base(MessageType.AmountResponse) {
    }
  }
}
