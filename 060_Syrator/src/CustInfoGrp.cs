/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class CustInfoGrp {
    
    private string aVSBillingAddrField;
    
    private string aVSBillingPostalCodeField;
    
    /// <remarks/>
    public string AVSBillingAddr {
        get {
            return this.aVSBillingAddrField;
        }
        set {
            this.aVSBillingAddrField = value;
        }
    }
    
    /// <remarks/>
    public string AVSBillingPostalCode {
        get {
            return this.aVSBillingPostalCodeField;
        }
        set {
            this.aVSBillingPostalCodeField = value;
        }
    }
}
