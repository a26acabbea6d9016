using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// One error the LevelUp service returns with a 422 reply.
    /// </summary>
    [DataContract]
    public class ErrorObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string message;
    }
}
