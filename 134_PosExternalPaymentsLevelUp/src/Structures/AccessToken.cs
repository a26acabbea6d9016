using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// The token that access_tokens answers, for an app or for a merchant.
    /// </summary>
    [DataContract]
    public class AccessToken
    {
        [DataMember(EmitDefaultValue = false)]
        public string token;
    }
}
