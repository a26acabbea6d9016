using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class MCGrp {
    
    private string banknetDataField;
    
    private CCVErrorCodeType cCVErrorCodeField;
    
    private bool cCVErrorCodeFieldSpecified;
    
    private POSEntryModeChgType pOSEntryModeChgField;
    
    private bool pOSEntryModeChgFieldSpecified;
    
    private MCMSDIType mCMSDIField;
    
    private bool mCMSDIFieldSpecified;
    
    /// <remarks/>
    public string BanknetData {
        get {
            return this.banknetDataField;
        }
        set {
            this.banknetDataField = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public CCVErrorCodeType CCVErrorCode {
        get {
            return this.cCVErrorCodeField;
        }
        set {
            this.cCVErrorCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CCVErrorCodeSpecified {
        get {
            return this.cCVErrorCodeFieldSpecified;
        }
        set {
            this.cCVErrorCodeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public POSEntryModeChgType POSEntryModeChg {
        get {
            return this.pOSEntryModeChgField;
        }
        set {
            this.pOSEntryModeChgField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool POSEntryModeChgSpecified {
        get {
            return this.pOSEntryModeChgFieldSpecified;
        }
        set {
            this.pOSEntryModeChgFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public MCMSDIType MCMSDI {
        get {
            return this.mCMSDIField;
        }
        set {
            this.mCMSDIField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MCMSDISpecified {
        get {
            return this.mCMSDIFieldSpecified;
        }
        set {
            this.mCMSDIFieldSpecified = value;
        }
    }
}
