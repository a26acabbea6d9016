using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    /// <summary>
    /// A refund names its order in the URL, so the body is empty.
    /// </summary>
    [DataContract]
    public class RefundRequest
    {
    }
}
