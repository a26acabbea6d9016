using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
public enum TxnTypeType {
    
    /// <remarks/>
    Redemption,
    
    /// <remarks/>
    Activation,
    
    /// <remarks/>
    CashOutGetAmount,
    
    /// <remarks/>
    CashOutGetBalance,
    
    /// <remarks/>
    Inquiry,
    
    /// <remarks/>
    PreAuthOnly,
    
    /// <remarks/>
    Reload,
    
    /// <remarks/>
    Return,
    
    /// <remarks/>
    Sale,
    
    /// <remarks/>
    A01,
    
    /// <remarks/>
    PostAuthTicketCompletion,
}
