/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class CheckRequestDetails {
    
    private CommonGrp commonGrpField;
    
    private AltMerchNameAndAddrGrp altMerchNameAndAddrGrpField;
    
    private CheckGrp checkGrpField;
    
    private AddtlAmtGrp[] addtlAmtGrpField;
    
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
    public CheckGrp CheckGrp {
        get {
            return this.checkGrpField;
        }
        set {
            this.checkGrpField = value;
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
}
