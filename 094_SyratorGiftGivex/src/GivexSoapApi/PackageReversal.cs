#pragma warning disable 1591

namespace Syrator.Gift.Givex.GivexSoapApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://gapi.givex.com/1.0/types_trans")]
    public partial class PackageReversal {
    }
}

#pragma warning restore 1591
