using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    /// <summary>
    /// The products sold (&lt;Sale&gt;): fuel (Ftype) and merchandise (Merch).
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [Serializable]
    [DesignerCategory("code")]
    public class FleetInfoSale
    {
        [XmlElement]
        public Ftype[] Ftype;

        [XmlElement]
        public Merch[] Merch;
    }
}
