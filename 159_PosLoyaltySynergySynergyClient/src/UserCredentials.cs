namespace Pos.Loyalty.Synergy.SynergyClient {
    
    
    /// <summary>
    /// The SOAP header every operation sends to sign in to the service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UserCredentials {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string UserName { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password { get; set; }
    }
}
