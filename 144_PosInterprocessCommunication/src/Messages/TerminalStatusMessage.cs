/*
 * Message bundling a terminal's status snapshot: identifiers (CorrelationId, LocationId,
 * TerminalId, TerminalNumber, TerminalName), state flags, service URLs, log folder and version.
 * Every property is a data member with a public setter and no defaults are set, so unset Guids are
 * Guid.Empty, flags false, numbers zero, and strings and Uris null.
 */
using System;
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class TerminalStatusMessage : InterprocessMessage
    {
        [DataMember]
        public Guid CorrelationId { get; set; }
        
        [DataMember]
        public bool BmsPerformSelfUpgrade { get; set; }

        [DataMember]
        public bool FullyOperational { get; set; }

        [DataMember]
        public Uri IsfsUrl { get; set; }

        [DataMember]
        public bool KitchenTerminalsOnSite { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public string TerminalDescription { get; set; }

        [DataMember]
        public int TerminalId { get; set; }

        [DataMember]
        public string TerminalLogFileFolder { get; set; }

        [DataMember]
        public short TerminalNumber { get; set; }

        [DataMember]
        public Uri UpgradeServiceUrl { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string TerminalName { get; set; }
    }
}
