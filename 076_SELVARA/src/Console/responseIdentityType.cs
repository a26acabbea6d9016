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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/response")]
        public partial class responseIdentityType {
        
            private string idField;
        
            private conversationDetailsType conversationDetailsField;
        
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
            public conversationDetailsType conversationDetails {
                get {
                    return this.conversationDetailsField;
                }
                set {
                    this.conversationDetailsField = value;
                }
            }
        }
    }
}
