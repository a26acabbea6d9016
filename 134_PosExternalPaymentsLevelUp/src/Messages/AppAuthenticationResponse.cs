/*
 * Data contract for the app authentication reply, carrying only its access token.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    [DataContract]
    public class AppAuthenticationResponse
    {
        [DataMember]
        public AccessToken access_token;
    }
}
