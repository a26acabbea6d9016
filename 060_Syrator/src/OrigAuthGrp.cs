using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class OrigAuthGrp {
    
    private string origAuthIDField;
    
    private string origLocalDateTimeField;
    
    private string origTranDateTimeField;
    
    private string origSTANField;
    
    private string origRespCodeField;
    
    /// <remarks/>
    public string OrigAuthID {
        get {
            return this.origAuthIDField;
        }
        set {
            this.origAuthIDField = value;
        }
    }
    
    /// <remarks/>
    public string OrigLocalDateTime {
        get {
            return this.origLocalDateTimeField;
        }
        set {
            this.origLocalDateTimeField = value;
        }
    }
    
    /// <remarks/>
    public string OrigTranDateTime {
        get {
            return this.origTranDateTimeField;
        }
        set {
            this.origTranDateTimeField = value;
        }
    }
    
    /// <remarks/>
    public string OrigSTAN {
        get {
            return this.origSTANField;
        }
        set {
            this.origSTANField = value;
        }
    }
    
    /// <remarks/>
    public string OrigRespCode {
        get {
            return this.origRespCodeField;
        }
        set {
            this.origRespCodeField = value;
        }
    }
}
