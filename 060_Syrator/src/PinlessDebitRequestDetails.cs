/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class PinlessDebitRequestDetails {
    
    private CommonGrp commonGrpField;
    
    private BillPayGrp billPayGrpField;
    
    private AltMerchNameAndAddrGrp altMerchNameAndAddrGrpField;
    
    private CardGrp cardGrpField;
    
    private TAGrp tAGrpField;
    
    private OfferGrp offerGrpField;
    
    private EcommGrp ecommGrpField;
    
    private VisaGrp visaGrpField;
    
    private DebitGrp debitGrpField;
    
    /// <remarks/>
    public CommonGrp CommonGrp {
        get {
            return this.commonGrpField;
        }
        set {
            this.commonGrpField = value;
        }
    }
    
    /// <remarks/>
    public BillPayGrp BillPayGrp {
        get {
            return this.billPayGrpField;
        }
        set {
            this.billPayGrpField = value;
        }
    }
    
    /// <remarks/>
    public AltMerchNameAndAddrGrp AltMerchNameAndAddrGrp {
        get {
            return this.altMerchNameAndAddrGrpField;
        }
        set {
            this.altMerchNameAndAddrGrpField = value;
        }
    }
    
    /// <remarks/>
    public CardGrp CardGrp {
        get {
            return this.cardGrpField;
        }
        set {
            this.cardGrpField = value;
        }
    }
    
    /// <remarks/>
    public TAGrp TAGrp {
        get {
            return this.tAGrpField;
        }
        set {
            this.tAGrpField = value;
        }
    }
    
    /// <remarks/>
    public OfferGrp OfferGrp {
        get {
            return this.offerGrpField;
        }
        set {
            this.offerGrpField = value;
        }
    }
    
    /// <remarks/>
    public EcommGrp EcommGrp {
        get {
            return this.ecommGrpField;
        }
        set {
            this.ecommGrpField = value;
        }
    }
    
    /// <remarks/>
    public VisaGrp VisaGrp {
        get {
            return this.visaGrpField;
        }
        set {
            this.visaGrpField = value;
        }
    }
    
    /// <remarks/>
    public DebitGrp DebitGrp {
        get {
            return this.debitGrpField;
        }
        set {
            this.debitGrpField = value;
        }
    }
}
