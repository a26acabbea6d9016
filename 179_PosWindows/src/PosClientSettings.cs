using System;
using System.Xml.Serialization;
using InStoreFrontendService.Client;
using Syrator.Foundation.Clients;

namespace Pos.Windows
{
    /// <summary>
    /// Settings file of a POS terminal (Register.cfg, Kitchen.cfg): the location and terminal it
    /// is, and how it reaches the service host and the in-store frontend service.
    /// </summary>
    public abstract class PosClientSettings : ClientSettings
    {
        [XmlAttribute]
        public Guid LocationId { get; set; }

        [XmlAttribute]
        public short TerminalNumber { get; set; }

        [XmlAttribute]
        public short BackupPrimaryTerminalNumber { get; set; }

        [XmlAttribute]
        public bool EnableSessionOverride { get; set; }

        public InStoreFrontendServiceSettings InStoreFrontendServiceSettings { get; set; }

        public void SetInitialPrimaryConnectionRetry(int initialPrimaryConnectionRetry)
        {
            Connection.InitialPrimaryConnectionRetry = initialPrimaryConnectionRetry;
        }
    }
}
