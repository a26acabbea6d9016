/*
 * Maps the offline flag to its XML text: "0" online, "1" offline.
 */
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Constants
{
    /// <summary>
    /// Offline flag
    /// </summary>
    public enum FenviviaOfflineFlag
    {
        [XmlEnum("0")]
        Online,

        [XmlEnum("1")]
        Offline
    }
}
