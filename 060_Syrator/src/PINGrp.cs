/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class PINGrp {
    
    private string pINDataField;
    
    private string keySerialNumDataField;
    
    /// <remarks/>
    public string PINData {
        get {
            return this.pINDataField;
        }
        set {
            this.pINDataField = value;
        }
    }
    
    /// <remarks/>
    public string KeySerialNumData {
        get {
            return this.keySerialNumDataField;
        }
        set {
            this.keySerialNumDataField = value;
        }
    }
}
