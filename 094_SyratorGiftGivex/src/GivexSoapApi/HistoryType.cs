#pragma warning disable 1591

namespace Syrator.Gift.Givex.GivexSoapApi {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://gapi.givex.com/1.0/types_trans")]
    public enum HistoryType {
        
        Certificate,
        
        PreAuth,
        
        Events,
        
        Points,
        
        Voucher,
    }
}

#pragma warning restore 1591
