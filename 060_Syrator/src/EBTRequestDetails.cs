/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class EBTRequestDetails {
    
    private CommonGrp commonGrpField;
    
    private AltMerchNameAndAddrGrp altMerchNameAndAddrGrpField;
    
    private CardGrp cardGrpField;
    
    private PINGrp pINGrpField;
    
    private AddtlAmtGrp[] addtlAmtGrpField;
    
    private TAGrp tAGrpField;
    
    private EbtGrp ebtGrpField;
    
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
    public PINGrp PINGrp {
        get {
            return this.pINGrpField;
        }
        set {
            this.pINGrpField = value;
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
    public TAGrp TAGrp {
        get {
            return this.tAGrpField;
        }
        set {
            this.tAGrpField = value;
        }
    }
    
    /// <remarks/>
    public EbtGrp EbtGrp {
        get {
            return this.ebtGrpField;
        }
        set {
            this.ebtGrpField = value;
        }
    }
}
