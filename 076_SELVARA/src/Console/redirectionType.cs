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
        public partial class redirectionType {
        
            private string purposeField;
        
            private string redirectionURLField;
        
        /// <remarks/>
            public string purpose {
                get {
                    return this.purposeField;
                }
                set {
                    this.purposeField = value;
                }
            }
        
        /// <remarks/>
            public string redirectionURL {
                get {
                    return this.redirectionURLField;
                }
                set {
                    this.redirectionURLField = value;
                }
            }
        }
    }
}
