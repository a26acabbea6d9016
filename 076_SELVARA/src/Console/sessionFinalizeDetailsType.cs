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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession")]
        public partial class sessionFinalizeDetailsType {
        
            private string tokenValueField;
        
            private sessionFinalizeTypeEnum sessFinalStateField;
        
        /// <remarks/>
            public string tokenValue {
                get {
                    return this.tokenValueField;
                }
                set {
                    this.tokenValueField = value;
                }
            }
        
        /// <remarks/>
            public sessionFinalizeTypeEnum sessFinalState {
                get {
                    return this.sessFinalStateField;
                }
                set {
                    this.sessFinalStateField = value;
                }
            }
        }
    }
}
