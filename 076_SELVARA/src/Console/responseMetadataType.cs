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
        public partial class responseMetadataType {
        
            private responseIdentityType idField;
        
            private string responseTimeField;
        
            private statusType statusField;
        
            private taskDetailsType taskDetailsField;
        
            private string localeField;
        
            private string charEncodingField;
        
        /// <remarks/>
            public responseIdentityType id {
                get {
                    return this.idField;
                }
                set {
                    this.idField = value;
                }
            }
        
        /// <remarks/>
            public string responseTime {
                get {
                    return this.responseTimeField;
                }
                set {
                    this.responseTimeField = value;
                }
            }
        
        /// <remarks/>
            public statusType status {
                get {
                    return this.statusField;
                }
                set {
                    this.statusField = value;
                }
            }
        
        /// <remarks/>
            public taskDetailsType taskDetails {
                get {
                    return this.taskDetailsField;
                }
                set {
                    this.taskDetailsField = value;
                }
            }
        
        /// <remarks/>
            public string locale {
                get {
                    return this.localeField;
                }
                set {
                    this.localeField = value;
                }
            }
        
        /// <remarks/>
            public string charEncoding {
                get {
                    return this.charEncodingField;
                }
                set {
                    this.charEncodingField = value;
                }
            }
        }
    }
}
