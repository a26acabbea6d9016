using System;

using Newtonsoft.Json;

namespace Syrator.Gift.Svs.Messages {
  /// <summary>
  /// The ReversalRequest class.
  /// </summary>
  [JsonObject]
  internal class ReversalRequest : Request {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReversalRequest"/> class.
    /// </summary>
    /// <param name="originalRequest">The original request.</param>
    internal ReversalRequest(Request originalRequest)
      : base(MessageType.ReversalRequest, originalRequest.Message, GetTransactionTime(originalRequest)) {
    }

    /// <summary>
    /// Gets the time of the transaction.
    /// </summary>
    /// <param name="originalRequest">The original request.</param>
    /// <returns>DateTime.</returns>
    private static DateTime GetTransactionTime(Request originalRequest) {
      // Time passed since the original request was built, measured in UTC.
      var elapsedTime = DateTime.UtcNow - originalRequest.CreatedTime;
      // The reversal's local time moves forward by the same amount as the original's. If the
      // original was built 90 seconds ago at 10:00:00 local time, the result is 10:01:30.
      return originalRequest.LocalTransactionTime + elapsedTime;
    }
  }
}
