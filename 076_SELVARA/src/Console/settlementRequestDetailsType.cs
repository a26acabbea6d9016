using System.Xml.Serialization;

namespace SELVARA.Console
{
    public partial class Cytera
    {
    /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/settlement/request")]
        public partial class settlementRequestDetailsType {
        
            private accountingDetailsType accountingDetailsField;
        
            private System.DateTime accountDateField;
        
            private authResponseDetailsType authResponseDetailsField;
        
            private transactionType transDetailsField;
        
            private paymentDetailsType paymentDetailsField;
        
            private string structureField;
        
            private descriptorType[] settlementCharacteristicsField;
        
        /// <remarks/>
            public accountingDetailsType accountingDetails {
                get {
                    return this.accountingDetailsField;
                }
                set {
                    this.accountingDetailsField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
            public System.DateTime accountDate {
                get {
                    return this.accountDateField;
                }
                set {
                    this.accountDateField = value;
                }
            }
        
        /// <remarks/>
            public authResponseDetailsType authResponseDetails {
                get {
                    return this.authResponseDetailsField;
                }
                set {
                    this.authResponseDetailsField = value;
                }
            }
        
        /// <remarks/>
            public transactionType transDetails {
                get {
                    return this.transDetailsField;
                }
                set {
                    this.transDetailsField = value;
                }
            }
        
        /// <remarks/>
            public paymentDetailsType paymentDetails {
                get {
                    return this.paymentDetailsField;
                }
                set {
                    this.paymentDetailsField = value;
                }
            }
        
        /// <remarks/>
            public string structure {
                get {
                    return this.structureField;
                }
                set {
                    this.structureField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("settlementCharacteristics")]
            public descriptorType[] settlementCharacteristics {
                get {
                    return this.settlementCharacteristicsField;
                }
                set {
                    this.settlementCharacteristicsField = value;
                }
            }
        }
    }
}
