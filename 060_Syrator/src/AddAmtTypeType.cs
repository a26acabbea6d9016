using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public enum AddAmtTypeType {
    
    /// <remarks/>
    BegBal,
    
    /// <remarks/>
    EndingBal,
    
    /// <remarks/>
    HoldBal,
    
    /// <remarks/>
    NotPresent,
    
    /// <remarks/>
    AuthAmount,
    
    /// <remarks/>
    TotalAuthAmount,
}
