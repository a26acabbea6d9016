using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// An entry of the array of errors in a 422 reply: [{"error": {"message": "..."}}].
    /// </summary>
    [DataContract]
    public class arrayErrorObject
    {
        [DataMember(EmitDefaultValue = false)]
        public ErrorObject error;
    }
}
