using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class CreditRequestDetails {
    
    private CommonGrp commonGrpField;
    
    private BillPayGrp billPayGrpField;
    
    private AltMerchNameAndAddrGrp altMerchNameAndAddrGrpField;
    
    private CardGrp cardGrpField;
    
    private AddtlAmtGrp[] addtlAmtGrpField;
    
    private EMVGrp eMVGrpField;
    
    private TAGrp tAGrpField;
    
    private OfferGrp offerGrpField;
    
    private EcommGrp ecommGrpField;
    
    private SecrTxnGrp secrTxnGrpField;
    
    private object itemField;
    
    private PurchCardlvl2Grp purchCardlvl2GrpField;
    
    private CustInfoGrp custInfoGrpField;
    
    private OrderGrp orderGrpField;
    
    private OrigAuthGrp origAuthGrpField;
    
    private ProdCodeGrp prodCodeGrpField;
    
    private ProdCodeDetGrp[] prodCodeDetGrpField;
    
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
    [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
    public AddtlAmtGrp[] AddtlAmtGrp {
        get {
            return this.addtlAmtGrpField;
        }
        set {
            this.addtlAmtGrpField = value;
        }
    }
    
    /// <remarks/>
    public EMVGrp EMVGrp {
        get {
            return this.eMVGrpField;
        }
        set {
            this.eMVGrpField = value;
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
    public SecrTxnGrp SecrTxnGrp {
        get {
            return this.secrTxnGrpField;
        }
        set {
            this.secrTxnGrpField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("AmexGrp", typeof(AmexGrp))]
    [System.Xml.Serialization.XmlElementAttribute("DSGrp", typeof(DSGrp))]
    [System.Xml.Serialization.XmlElementAttribute("MCGrp", typeof(MCGrp))]
    [System.Xml.Serialization.XmlElementAttribute("VisaGrp", typeof(VisaGrp))]
    public object Item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }
    
    /// <remarks/>
    public PurchCardlvl2Grp PurchCardlvl2Grp {
        get {
            return this.purchCardlvl2GrpField;
        }
        set {
            this.purchCardlvl2GrpField = value;
        }
    }
    
    /// <remarks/>
    public CustInfoGrp CustInfoGrp {
        get {
            return this.custInfoGrpField;
        }
        set {
            this.custInfoGrpField = value;
        }
    }
    
    /// <remarks/>
    public OrderGrp OrderGrp {
        get {
            return this.orderGrpField;
        }
        set {
            this.orderGrpField = value;
        }
    }
    
    /// <remarks/>
    public OrigAuthGrp OrigAuthGrp {
        get {
            return this.origAuthGrpField;
        }
        set {
            this.origAuthGrpField = value;
        }
    }
    
    /// <remarks/>
    public ProdCodeGrp ProdCodeGrp {
        get {
            return this.prodCodeGrpField;
        }
        set {
            this.prodCodeGrpField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ProdCodeDetGrp")]
    public ProdCodeDetGrp[] ProdCodeDetGrp {
        get {
            return this.prodCodeDetGrpField;
        }
        set {
            this.prodCodeDetGrpField = value;
        }
    }
}
