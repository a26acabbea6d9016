/*
 * Data contract for merchant authentication, whose access_token starts as an empty
 * MerchantCredentials object.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    [DataContract]
    public class MerchantAuthenticationRequest
    {
        [DataMember]
        public MerchantCredentials access_token = new MerchantCredentials();
    }
}
