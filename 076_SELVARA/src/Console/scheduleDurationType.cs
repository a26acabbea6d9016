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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
        public partial class scheduleDurationType {
        
            private System.DateTime startDtField;
        
            private System.DateTime endDtField;
        
            private bool endDtFieldSpecified;
        
            private int totalPaymentCountField;
        
            private bool totalPaymentCountFieldSpecified;
        
        /// <remarks/>
            public System.DateTime startDt {
                get {
                    return this.startDtField;
                }
                set {
                    this.startDtField = value;
                }
            }
        
        /// <remarks/>
            public System.DateTime endDt {
                get {
                    return this.endDtField;
                }
                set {
                    this.endDtField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool endDtSpecified {
                get {
                    return this.endDtFieldSpecified;
                }
                set {
                    this.endDtFieldSpecified = value;
                }
            }
        
        /// <remarks/>
            public int totalPaymentCount {
                get {
                    return this.totalPaymentCountField;
                }
                set {
                    this.totalPaymentCountField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool totalPaymentCountSpecified {
                get {
                    return this.totalPaymentCountFieldSpecified;
                }
                set {
                    this.totalPaymentCountFieldSpecified = value;
                }
            }
        }
    }
}
