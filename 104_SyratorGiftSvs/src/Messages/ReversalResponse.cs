using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The ReversalResponse class.
  /// </summary>
  [JsonObject]
  internal class ReversalResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReversalResponse"/> class.
    /// </summary>
    public ReversalResponse()
      : base(MessageType.ReversalResponse) {
    }
  }
}
