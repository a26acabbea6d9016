using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class TAGrp {
    
    private SctyLvlType sctyLvlField;
    
    private bool sctyLvlFieldSpecified;
    
    private EncrptTypeType encrptTypeField;
    
    private bool encrptTypeFieldSpecified;
    
    private EncrptTrgtType encrptTrgtField;
    
    private bool encrptTrgtFieldSpecified;
    
    private string tknField;
    
    private string tknTypeField;
    
    /// <remarks/>
    public SctyLvlType SctyLvl {
        get {
            return this.sctyLvlField;
        }
        set {
            this.sctyLvlField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SctyLvlSpecified {
        get {
            return this.sctyLvlFieldSpecified;
        }
        set {
            this.sctyLvlFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public EncrptTypeType EncrptType {
        get {
            return this.encrptTypeField;
        }
        set {
            this.encrptTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EncrptTypeSpecified {
        get {
            return this.encrptTypeFieldSpecified;
        }
        set {
            this.encrptTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public EncrptTrgtType EncrptTrgt {
        get {
            return this.encrptTrgtField;
        }
        set {
            this.encrptTrgtField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EncrptTrgtSpecified {
        get {
            return this.encrptTrgtFieldSpecified;
        }
        set {
            this.encrptTrgtFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string Tkn {
        get {
            return this.tknField;
        }
        set {
            this.tknField = value;
        }
    }
    
    /// <remarks/>
    public string TknType {
        get {
            return this.tknTypeField;
        }
        set {
            this.tknTypeField = value;
        }
    }
}
