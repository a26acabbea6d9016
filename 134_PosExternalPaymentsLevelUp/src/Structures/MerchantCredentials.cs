using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// What a merchant token is asked for with.
    /// </summary>
    [DataContract]
    public class MerchantCredentials
    {
        [DataMember(EmitDefaultValue = false)]
        public string api_key;

        [DataMember(EmitDefaultValue = false)]
        public string username;

        [DataMember(EmitDefaultValue = false)]
        public string password;
    }
}
