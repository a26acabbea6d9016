using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// A permissions request: sent with the user's email, answered with its id.
    /// </summary>
    [DataContract]
    public class PermissionsRequestData
    {
        [DataMember(EmitDefaultValue = false)]
        public int id;

        [DataMember(EmitDefaultValue = false)]
        public string email;

        [DataMember(EmitDefaultValue = false)]
        public string state;
    }
}
