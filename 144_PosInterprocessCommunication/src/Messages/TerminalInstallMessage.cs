/*
 * Message carrying a version to install and a terminal description, both strings serialized as
 * data members.
 */
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class TerminalInstallMessage : InterprocessMessage
    {
        [DataMember]
        public string VersionToInstall { get; set; }

        [DataMember]
        public string TerminalDescription { get; set; }
    }
}
