using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class CardGrp {
    
    private string acctNumField;
    
    private string cardExpiryDateField;
    
    private string track1DataField;
    
    private string track2DataField;
    
    private CardTypeType cardTypeField;
    
    private bool cardTypeFieldSpecified;
    
    private AVSResultCodeType aVSResultCodeField;
    
    private bool aVSResultCodeFieldSpecified;
    
    private CCVIndType cCVIndField;
    
    private bool cCVIndFieldSpecified;
    
    private string cCVDataField;
    
    private CCVResultCodeType cCVResultCodeField;
    
    private bool cCVResultCodeFieldSpecified;
    
    /// <remarks/>
    public string AcctNum {
        get {
            return this.acctNumField;
        }
        set {
            this.acctNumField = value;
        }
    }
    
    /// <remarks/>
    public string CardExpiryDate {
        get {
            return this.cardExpiryDateField;
        }
        set {
            this.cardExpiryDateField = value;
        }
    }
    
    /// <remarks/>
    public string Track1Data {
        get {
            return this.track1DataField;
        }
        set {
            this.track1DataField = value;
        }
    }
    
    /// <remarks/>
    public string Track2Data {
        get {
            return this.track2DataField;
        }
        set {
            this.track2DataField = value;
        }
    }
    
    /// <remarks/>
    public CardTypeType CardType {
        get {
            return this.cardTypeField;
        }
        set {
            this.cardTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CardTypeSpecified {
        get {
            return this.cardTypeFieldSpecified;
        }
        set {
            this.cardTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public AVSResultCodeType AVSResultCode {
        get {
            return this.aVSResultCodeField;
        }
        set {
            this.aVSResultCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AVSResultCodeSpecified {
        get {
            return this.aVSResultCodeFieldSpecified;
        }
        set {
            this.aVSResultCodeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public CCVIndType CCVInd {
        get {
            return this.cCVIndField;
        }
        set {
            this.cCVIndField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CCVIndSpecified {
        get {
            return this.cCVIndFieldSpecified;
        }
        set {
            this.cCVIndFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string CCVData {
        get {
            return this.cCVDataField;
        }
        set {
            this.cCVDataField = value;
        }
    }
    
    /// <remarks/>
    // The enum names no value in the tree, so none is ever set or sent.
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public CCVResultCodeType CCVResultCode {
        get {
            return this.cCVResultCodeField;
        }
        set {
            this.cCVResultCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CCVResultCodeSpecified {
        get {
            return this.cCVResultCodeFieldSpecified;
        }
        set {
            this.cCVResultCodeFieldSpecified = value;
        }
    }
}
