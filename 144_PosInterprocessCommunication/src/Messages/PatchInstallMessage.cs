/*
 * Message carrying a terminal type and a version string, both serialized as data members.
 */
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class PatchInstallMessage : InterprocessMessage
    {
        [DataMember]
        public string TerminalType { get; set; }

        [DataMember]
        public string Version { get; set; }
    }
}
