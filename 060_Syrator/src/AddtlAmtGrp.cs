using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class AddtlAmtGrp {
    
    private string addAmtField;
    
    private string addAmtCrncyField;
    
    private AddAmtTypeType addAmtTypeField;
    
    private bool addAmtTypeFieldSpecified;
    
    private string holdInfoField;
    
    private PartAuthrztnApprvlCapabltType partAuthrztnApprvlCapabltField;
    
    private bool partAuthrztnApprvlCapabltFieldSpecified;
    
    /// <remarks/>
    public string AddAmt {
        get {
            return this.addAmtField;
        }
        set {
            this.addAmtField = value;
        }
    }
    
    /// <remarks/>
    public string AddAmtCrncy {
        get {
            return this.addAmtCrncyField;
        }
        set {
            this.addAmtCrncyField = value;
        }
    }
    
    /// <remarks/>
    public AddAmtTypeType AddAmtType {
        get {
            return this.addAmtTypeField;
        }
        set {
            this.addAmtTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AddAmtTypeSpecified {
        get {
            return this.addAmtTypeFieldSpecified;
        }
        set {
            this.addAmtTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string HoldInfo {
        get {
            return this.holdInfoField;
        }
        set {
            this.holdInfoField = value;
        }
    }
    
    /// <remarks/>
    public PartAuthrztnApprvlCapabltType PartAuthrztnApprvlCapablt {
        get {
            return this.partAuthrztnApprvlCapabltField;
        }
        set {
            this.partAuthrztnApprvlCapabltField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PartAuthrztnApprvlCapabltSpecified {
        get {
            return this.partAuthrztnApprvlCapabltFieldSpecified;
        }
        set {
            this.partAuthrztnApprvlCapabltFieldSpecified = value;
        }
    }
}
