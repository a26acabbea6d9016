/*
 * Maps loyalty status to its XML text: "0" for success, "1" for failure.
 */
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Constants
{
    /// <summary>
    /// Loyalty Status
    /// </summary>
    public enum FenviviaLoyaltyStatus
    {
        [XmlEnum("0")]
        Success,

        [XmlEnum("1")]
        Failure
    }
}
