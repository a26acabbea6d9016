/*
 * Data contract for app authentication; a null api_key or client_secret is left out of the
 * serialized output.
 */
using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    [DataContract]
    public class AppAuthenticationRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public string api_key;

        [DataMember(EmitDefaultValue = false)]
        public string client_secret;
    }
}
