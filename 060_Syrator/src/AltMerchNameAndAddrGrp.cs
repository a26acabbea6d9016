/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public class AltMerchNameAndAddrGrp {
    
    private string merchantIDField;
    
    private string merchNameField;
    
    private string merchAddrField;
    
    private string merchCityField;
    
    private string merchStateField;
    
    private string merchCntyField;
    
    private string merchPostalCodeField;
    
    private string merchCtryField;
    
    /// <remarks/>
    public string MerchantID {
        get {
            return this.merchantIDField;
        }
        set {
            this.merchantIDField = value;
        }
    }
    
    /// <remarks/>
    public string MerchName {
        get {
            return this.merchNameField;
        }
        set {
            this.merchNameField = value;
        }
    }
    
    /// <remarks/>
    public string MerchAddr {
        get {
            return this.merchAddrField;
        }
        set {
            this.merchAddrField = value;
        }
    }
    
    /// <remarks/>
    public string MerchCity {
        get {
            return this.merchCityField;
        }
        set {
            this.merchCityField = value;
        }
    }
    
    /// <remarks/>
    public string MerchState {
        get {
            return this.merchStateField;
        }
        set {
            this.merchStateField = value;
        }
    }
    
    /// <remarks/>
    public string MerchCnty {
        get {
            return this.merchCntyField;
        }
        set {
            this.merchCntyField = value;
        }
    }
    
    /// <remarks/>
    public string MerchPostalCode {
        get {
            return this.merchPostalCodeField;
        }
        set {
            this.merchPostalCodeField = value;
        }
    }
    
    /// <remarks/>
    public string MerchCtry {
        get {
            return this.merchCtryField;
        }
        set {
            this.merchCtryField = value;
        }
    }
}
