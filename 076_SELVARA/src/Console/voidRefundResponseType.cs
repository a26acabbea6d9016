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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/response")]
        public partial class voidRefundResponseType : baseResponseType {
        
            private paymentConfirmationType voidConfirmationField;
        
        /// <remarks/>
            public paymentConfirmationType voidConfirmation {
                get {
                    return this.voidConfirmationField;
                }
                set {
                    this.voidConfirmationField = value;
                }
            }
        }
    }
}
