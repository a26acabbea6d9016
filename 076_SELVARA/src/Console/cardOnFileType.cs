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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/cardOnFile")]
        public partial class cardOnFileType {
        
            private int cardPriorityField;
        
            private paymentConfirmationType pmtConfirmationField;
        
            private paymentCardType pmtCardField;
        
        /// <remarks/>
            public int cardPriority {
                get {
                    return this.cardPriorityField;
                }
                set {
                    this.cardPriorityField = value;
                }
            }
        
        /// <remarks/>
            public paymentConfirmationType pmtConfirmation {
                get {
                    return this.pmtConfirmationField;
                }
                set {
                    this.pmtConfirmationField = value;
                }
            }
        
        /// <remarks/>
            public paymentCardType pmtCard {
                get {
                    return this.pmtCardField;
                }
                set {
                    this.pmtCardField = value;
                }
            }
        }
    }
}
