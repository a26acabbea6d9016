namespace Syrator.Payment.DrameMex {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public enum PayloadTypeEncoding {
        
        cdata,
        
        @base,
    }
}
