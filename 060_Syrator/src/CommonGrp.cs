using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class CommonGrp {
    
    private PymtTypeType pymtTypeField;
    
    private bool pymtTypeFieldSpecified;
    
    private ReversalIndType reversalIndField;
    
    private bool reversalIndFieldSpecified;
    
    private TxnTypeType txnTypeField;
    
    private bool txnTypeFieldSpecified;
    
    private string localDateTimeField;
    
    private string trnmsnDateTimeField;
    
    private string sTANField;
    
    private string refNumField;
    
    private string orderNumField;
    
    private string tPPIDField;
    
    private string termIDField;
    
    private string merchIDField;
    
    private string altMerchIDField;
    
    private string merchCatCodeField;
    
    private string pOSEntryModeField;
    
    private POSCondCodeType pOSCondCodeField;
    
    private bool pOSCondCodeFieldSpecified;
    
    private TermCatCodeType termCatCodeField;
    
    private bool termCatCodeFieldSpecified;
    
    private TermEntryCapabltType termEntryCapabltField;
    
    private bool termEntryCapabltFieldSpecified;
    
    private string txnAmtField;
    
    private string txnCrncyField;
    
    private TermLocIndType termLocIndField;
    
    private bool termLocIndFieldSpecified;
    
    private CardCaptCapType cardCaptCapField;
    
    private bool cardCaptCapFieldSpecified;
    
    private string groupIDField;
    
    /// <remarks/>
    public PymtTypeType PymtType {
        get {
            return this.pymtTypeField;
        }
        set {
            this.pymtTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PymtTypeSpecified {
        get {
            return this.pymtTypeFieldSpecified;
        }
        set {
            this.pymtTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public ReversalIndType ReversalInd {
        get {
            return this.reversalIndField;
        }
        set {
            this.reversalIndField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReversalIndSpecified {
        get {
            return this.reversalIndFieldSpecified;
        }
        set {
            this.reversalIndFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public TxnTypeType TxnType {
        get {
            return this.txnTypeField;
        }
        set {
            this.txnTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TxnTypeSpecified {
        get {
            return this.txnTypeFieldSpecified;
        }
        set {
            this.txnTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string LocalDateTime {
        get {
            return this.localDateTimeField;
        }
        set {
            this.localDateTimeField = value;
        }
    }
    
    /// <remarks/>
    public string TrnmsnDateTime {
        get {
            return this.trnmsnDateTimeField;
        }
        set {
            this.trnmsnDateTimeField = value;
        }
    }
    
    /// <remarks/>
    public string STAN {
        get {
            return this.sTANField;
        }
        set {
            this.sTANField = value;
        }
    }
    
    /// <remarks/>
    public string RefNum {
        get {
            return this.refNumField;
        }
        set {
            this.refNumField = value;
        }
    }
    
    /// <remarks/>
    public string OrderNum {
        get {
            return this.orderNumField;
        }
        set {
            this.orderNumField = value;
        }
    }
    
    /// <remarks/>
    public string TPPID {
        get {
            return this.tPPIDField;
        }
        set {
            this.tPPIDField = value;
        }
    }
    
    /// <remarks/>
    public string TermID {
        get {
            return this.termIDField;
        }
        set {
            this.termIDField = value;
        }
    }
    
    /// <remarks/>
    public string MerchID {
        get {
            return this.merchIDField;
        }
        set {
            this.merchIDField = value;
        }
    }
    
    /// <remarks/>
    public string AltMerchID {
        get {
            return this.altMerchIDField;
        }
        set {
            this.altMerchIDField = value;
        }
    }
    
    /// <remarks/>
    public string MerchCatCode {
        get {
            return this.merchCatCodeField;
        }
        set {
            this.merchCatCodeField = value;
        }
    }
    
    /// <remarks/>
    public string POSEntryMode {
        get {
            return this.pOSEntryModeField;
        }
        set {
            this.pOSEntryModeField = value;
        }
    }
    
    /// <remarks/>
    public POSCondCodeType POSCondCode {
        get {
            return this.pOSCondCodeField;
        }
        set {
            this.pOSCondCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool POSCondCodeSpecified {
        get {
            return this.pOSCondCodeFieldSpecified;
        }
        set {
            this.pOSCondCodeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public TermCatCodeType TermCatCode {
        get {
            return this.termCatCodeField;
        }
        set {
            this.termCatCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TermCatCodeSpecified {
        get {
            return this.termCatCodeFieldSpecified;
        }
        set {
            this.termCatCodeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public TermEntryCapabltType TermEntryCapablt {
        get {
            return this.termEntryCapabltField;
        }
        set {
            this.termEntryCapabltField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TermEntryCapabltSpecified {
        get {
            return this.termEntryCapabltFieldSpecified;
        }
        set {
            this.termEntryCapabltFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string TxnAmt {
        get {
            return this.txnAmtField;
        }
        set {
            this.txnAmtField = value;
        }
    }
    
    /// <remarks/>
    public string TxnCrncy {
        get {
            return this.txnCrncyField;
        }
        set {
            this.txnCrncyField = value;
        }
    }
    
    /// <remarks/>
    public TermLocIndType TermLocInd {
        get {
            return this.termLocIndField;
        }
        set {
            this.termLocIndField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TermLocIndSpecified {
        get {
            return this.termLocIndFieldSpecified;
        }
        set {
            this.termLocIndFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public CardCaptCapType CardCaptCap {
        get {
            return this.cardCaptCapField;
        }
        set {
            this.cardCaptCapField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CardCaptCapSpecified {
        get {
            return this.cardCaptCapFieldSpecified;
        }
        set {
            this.cardCaptCapFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string GroupID {
        get {
            return this.groupIDField;
        }
        set {
            this.groupIDField = value;
        }
    }
}
