using System.Xml.Serialization;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines base endpoint settings.
    /// </summary>
    [XmlInclude(typeof(IPEndPointSettings))]
    public abstract class EndPointSettings
    {
        /// <summary>
        /// Gets endpoint address.
        /// </summary>
        [XmlIgnore]
        public abstract string Address { get; }
    }

    /// <summary>
    /// Defines an  IP endpoint settings.
    /// </summary>
    public class IPEndPointSettings : EndPointSettings
    {
        #region Public Properties

        /// <summary>
        /// Gets resolved host address.
        /// </summary>
        [XmlIgnore]
        public override string Address => Net.NetworkHelper.MakeAddressString(Host, Port);

        /// <summary>
        /// These are serialized as a list of CertificateOverride elements. It is null when absent
        /// from the XML.
        /// </summary>
        [XmlArrayItem("CertificateOverride")]
        public System.Collections.Generic.List<string> CertificateOverrides { get; set; }

        /// <summary>
        /// Gets/Sets host name/address.
        /// </summary>
        [XmlAttribute("Address")]
        public string Host { get; set; }

        /// <summary>
        /// Gets/Sets host port.
        /// </summary>
        [XmlAttribute]
        public int Port { get; set; }

        #endregion Public Properties
    }
}
