using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.CoreSdk
{
  /// <summary>
  /// AdditonalData is a Dictionary of (string, object) key/value pairs.
  /// </summary>
  /// <remarks>
  /// This class is a thin wrapper on Dictionary of (string, object), purposed for two reasons:
  /// <para>
  /// (1) To simplify the alternative of declaring the entire Dictionary type each time it is used as a property type, such as inside of <see cref="Requests.PaymentDeviceBaseRequestSdk"/> and <see cref="Responses.PaymentDeviceBaseResponseSdk"/>. 
  /// </para>
  /// <para>
  /// (2) To provide a secondary method of returning the <a href="https://msdn.microsoft.com/library/e45w7w52(v=vs.110).aspx"><c>value</c></a> of a key, <see cref="GetValue(string)"/>, besides the indexer.
  /// </para>
  /// </remarks>
  public class AdditionalData :
    Dictionary<string, object>
  {
    ///<param name="key">The key whose <see cref="object"/> to get.</param>
    /// <returns><see cref="object"/> of the associated <paramref name="key"/>.</returns>
    public object GetValue(string key)
    {
      // Uses the indexer, so a missing key throws KeyNotFoundException rather than returning null;
      // callers that cannot be sure the key exists should use TryGetValue instead.
      return this[key];
    }
  }
}
