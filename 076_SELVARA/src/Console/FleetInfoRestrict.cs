using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    /// <summary>
    /// The products the fleet card allows (&lt;Restrict&gt;): fuel (Ftype) and merchandise (Merch).
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [Serializable]
    [DesignerCategory("code")]
    public class FleetInfoRestrict
    {
        [XmlElement]
        public Ftype[] Ftype;

        [XmlElement]
        public Merch[] Merch;
    }
}
