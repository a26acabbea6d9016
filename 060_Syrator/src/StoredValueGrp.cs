using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class StoredValueGrp {
    
    private string cardCostField;
    
    private string fACodeField;
    
    private string cardClassField;
    
    private EschtblTxnType eschtblTxnField;
    
    private bool eschtblTxnFieldSpecified;
    
    /// <remarks/>
    public string CardCost {
        get {
            return this.cardCostField;
        }
        set {
            this.cardCostField = value;
        }
    }
    
    /// <remarks/>
    public string FACode {
        get {
            return this.fACodeField;
        }
        set {
            this.fACodeField = value;
        }
    }
    
    /// <remarks/>
    public string CardClass {
        get {
            return this.cardClassField;
        }
        set {
            this.cardClassField = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public EschtblTxnType EschtblTxn {
        get {
            return this.eschtblTxnField;
        }
        set {
            this.eschtblTxnField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EschtblTxnSpecified {
        get {
            return this.eschtblTxnFieldSpecified;
        }
        set {
            this.eschtblTxnFieldSpecified = value;
        }
    }
}
