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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/folio/response")]
        public partial class retrieveCardOnFolioResponseType : baseResponseType {
        
            private paymentDetailsType[] paymentDetailsField;

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("paymentDetails")]
            public paymentDetailsType[] paymentDetails
            {
                get
                {
                    return this.paymentDetailsField;
                }
                set {
                    this.paymentDetailsField = value;
                }
            }
        }
    }
}
