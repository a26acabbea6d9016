using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The IssueResponse class.
  /// </summary>
  [JsonObject]
  internal class IssueResponse : Response {
    /// <summary>
    /// Initializes a new instance of the <see cref="IssueResponse"/> class.
    /// </summary>
    public IssueResponse()
      : base(MessageType.IssueResponse) {
    }
  }
}
