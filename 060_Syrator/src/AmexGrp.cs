using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class AmexGrp {
    
    private string amExPOSDataField;
    
    private string amExTranIDField;
    
    /// <remarks/>
    public string AmExPOSData {
        get {
            return this.amExPOSDataField;
        }
        set {
            this.amExPOSDataField = value;
        }
    }
    
    /// <remarks/>
    public string AmExTranID {
        get {
            return this.amExTranIDField;
        }
        set {
            this.amExTranIDField = value;
        }
    }
}
