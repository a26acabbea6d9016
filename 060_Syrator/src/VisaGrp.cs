using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class VisaGrp {
    
    private ACIType aCIField;
    
    private bool aCIFieldSpecified;
    
    private MrktSpecificDataIndType mrktSpecificDataIndField;
    
    private bool mrktSpecificDataIndFieldSpecified;
    
    private string cardLevelResultField;
    
    private string transIDField;
    
    /// <remarks/>
    public ACIType ACI {
        get {
            return this.aCIField;
        }
        set {
            this.aCIField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ACISpecified {
        get {
            return this.aCIFieldSpecified;
        }
        set {
            this.aCIFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public MrktSpecificDataIndType MrktSpecificDataInd {
        get {
            return this.mrktSpecificDataIndField;
        }
        set {
            this.mrktSpecificDataIndField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MrktSpecificDataIndSpecified {
        get {
            return this.mrktSpecificDataIndFieldSpecified;
        }
        set {
            this.mrktSpecificDataIndFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string CardLevelResult {
        get {
            return this.cardLevelResultField;
        }
        set {
            this.cardLevelResultField = value;
        }
    }
    
    /// <remarks/>
    public string TransID {
        get {
            return this.transIDField;
        }
        set {
            this.transIDField = value;
        }
    }
}
