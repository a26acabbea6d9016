namespace Syrator.Payment.DrameMex {
    using System.Xml.Serialization;

    /// <summary>
    /// The gateway's SOAP endpoint: one operation that carries a request and returns its response.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="rcSoapBinding", Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class rcService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://securetransport.dw/rcservice", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("Response", Namespace="http://securetransport.dw/rcservice/soap")]
        public ResponseType rcTransaction([System.Xml.Serialization.XmlElementAttribute(Namespace="http://securetransport.dw/rcservice/soap")] RequestType Request) {
            object[] results = this.Invoke("rcTransaction", new object[] {
                        Request});
            return ((ResponseType)(results[0]));
        }
    }
}
