using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The ReturnResponse class.
  /// </summary>
  [JsonObject]
  internal class ReturnResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReturnResponse"/> class.
    /// </summary>
    public ReturnResponse()
      : base(MessageType.AmountResponse) {
    }
  }
}
