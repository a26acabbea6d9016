/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class ProdCodeGrp {
    
    private ServLvlType servLvlField;
    
    private bool servLvlFieldSpecified;
    
    private NumOfProdsType numOfProdsField;
    
    private bool numOfProdsFieldSpecified;
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public ServLvlType ServLvl {
        get {
            return this.servLvlField;
        }
        set {
            this.servLvlField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ServLvlSpecified {
        get {
            return this.servLvlFieldSpecified;
        }
        set {
            this.servLvlFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public NumOfProdsType NumOfProds {
        get {
            return this.numOfProdsField;
        }
        set {
            this.numOfProdsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NumOfProdsSpecified {
        get {
            return this.numOfProdsFieldSpecified;
        }
        set {
            this.numOfProdsFieldSpecified = value;
        }
    }
}
