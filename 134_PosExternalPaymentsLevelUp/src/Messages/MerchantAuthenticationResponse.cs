/*
 * Data contract for the merchant authentication reply, carrying only the returned access token.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    [DataContract]
    public class MerchantAuthenticationResponse
    {
        [DataMember]
        public AccessToken access_token;
    }
}
