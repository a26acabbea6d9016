/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class EbtGrp {
    
    private EBTTypeType eBTTypeField;
    
    private bool eBTTypeFieldSpecified;
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public EBTTypeType EBTType {
        get {
            return this.eBTTypeField;
        }
        set {
            this.eBTTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EBTTypeSpecified {
        get {
            return this.eBTTypeFieldSpecified;
        }
        set {
            this.eBTTypeFieldSpecified = value;
        }
    }
}
