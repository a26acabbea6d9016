namespace Syrator.Credit.DrameMex.DrameMexWebService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://securetransport.dw/rcservice/soap")]
    public enum PayloadTypeEncoding {
        
        /// <remarks/>
        xml_escape,
        
        /// <remarks/>
        cdata,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://securetransport.dw/rcservice/soap", ConfigurationName="DrameMexWebService.rcPortType")]
    public interface rcPortType
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://securetransport.dw/rcservice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        rcResponse rcTransaction(rcRequest request);
    }
}
