using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public partial class DSGrp {
    
    private string discProcCodeField;
    
    private string discPOSEntryField;
    
    private string discRespCodeField;
    
    private string discPOSDataField;
    
    private string discTransQualifierField;
    
    private string discNRIDField;
    
    /// <remarks/>
    public string DiscProcCode {
        get {
            return this.discProcCodeField;
        }
        set {
            this.discProcCodeField = value;
        }
    }
    
    /// <remarks/>
    public string DiscPOSEntry {
        get {
            return this.discPOSEntryField;
        }
        set {
            this.discPOSEntryField = value;
        }
    }
    
    /// <remarks/>
    public string DiscRespCode {
        get {
            return this.discRespCodeField;
        }
        set {
            this.discRespCodeField = value;
        }
    }
    
    /// <remarks/>
    public string DiscPOSData {
        get {
            return this.discPOSDataField;
        }
        set {
            this.discPOSDataField = value;
        }
    }
    
    /// <remarks/>
    public string DiscTransQualifier {
        get {
            return this.discTransQualifierField;
        }
        set {
            this.discTransQualifierField = value;
        }
    }
    
    /// <remarks/>
    public string DiscNRID {
        get {
            return this.discNRIDField;
        }
        set {
            this.discNRIDField = value;
        }
    }
}
