using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The ReloadResponse class.
  /// </summary>
  [JsonObject]
  internal class ReloadResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReloadResponse"/> class.
    /// </summary>
    public ReloadResponse()
      : base(MessageType.AmountResponse) {
    }
  }
}
