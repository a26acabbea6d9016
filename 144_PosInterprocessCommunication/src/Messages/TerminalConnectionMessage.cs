/*
 * Message describing a terminal connection: address, master flag, process name and version, plus a
 * copy method.
 */
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class TerminalConnectionMessage : InterprocessMessage
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public bool IsMaster { get; set; }

        [DataMember]
        public string TerminalProcessName { get; set; }

        [DataMember]
        public string Version { get; set; }
        /// <summary>
        /// Copies the four data members into a new instance; a property added later must also be
        /// copied here or the clone loses it.
        /// </summary>
        public TerminalConnectionMessage Clone()
        {
            return new TerminalConnectionMessage
                   {
                       Address            = Address,
                       IsMaster           = IsMaster,
                       TerminalProcessName= TerminalProcessName,
                       Version            = Version
                   };
        }
    }
}
