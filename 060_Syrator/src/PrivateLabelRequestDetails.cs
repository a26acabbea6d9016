/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class PrivateLabelRequestDetails {
    
    private CommonGrp commonGrpField;
    
    private CardGrp cardGrpField;
    
    private AddtlAmtGrp[] addtlAmtGrpField;
    
    private OfferGrp offerGrpField;
    
    private CustInfoGrp custInfoGrpField;
    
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
    public OfferGrp OfferGrp {
        get {
            return this.offerGrpField;
        }
        set {
            this.offerGrpField = value;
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
