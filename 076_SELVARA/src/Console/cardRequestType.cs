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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
        public partial class cardRequestType {
        
            private paymentDetailsType pmtDtlsField;
        
            private string idField;
        
            private string dirtyField;
        
        /// <remarks/>
            public paymentDetailsType pmtDtls {
                get {
                    return this.pmtDtlsField;
                }
                set {
                    this.pmtDtlsField = value;
                }
            }
        
        /// <remarks/>
            public string id {
                get {
                    return this.idField;
                }
                set {
                    this.idField = value;
                }
            }
        
        /// <remarks/>
            public string dirty {
                get {
                    return this.dirtyField;
                }
                set {
                    this.dirtyField = value;
                }
            }
        }
    }
}
