/*
 * Data contract for a permissions request; its body starts as an empty PermissionsRequestData, so
 * it is never null.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    [DataContract]
    public class CreatePermissionsRequest
    {
        [DataMember]
        public PermissionsRequestData permissions_request = new PermissionsRequestData();
    }
}
