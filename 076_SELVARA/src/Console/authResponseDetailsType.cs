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
        public partial class authResponseDetailsType {
        
            private string authTimestampField;
        
            private bool authTimestampFieldSpecified;
        
            private string authPostingTimestampField;
        
            private bool authPostingTimestampFieldSpecified;
        
            private string avsResponseCodeField;
        
            private string terminalIdField;
        
            private string entryMethodField;
        
        /// <remarks/>
            public string authTimestamp {
                get {
                    return this.authTimestampField;
                }
                set {
                    this.authTimestampField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool authTimestampSpecified {
                get {
                    return this.authTimestampFieldSpecified;
                }
                set {
                    this.authTimestampFieldSpecified = value;
                }
            }
        
        /// <remarks/>
            public string authPostingTimestamp {
                get {
                    return this.authPostingTimestampField;
                }
                set {
                    this.authPostingTimestampField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool authPostingTimestampSpecified {
                get {
                    return this.authPostingTimestampFieldSpecified;
                }
                set {
                    this.authPostingTimestampFieldSpecified = value;
                }
            }
        
        /// <remarks/>
            public string avsResponseCode {
                get {
                    return this.avsResponseCodeField;
                }
                set {
                    this.avsResponseCodeField = value;
                }
            }
        
        /// <remarks/>
            public string terminalId {
                get {
                    return this.terminalIdField;
                }
                set {
                    this.terminalIdField = value;
                }
            }
        
        /// <remarks/>
            public string entryMethod {
                get {
                    return this.entryMethodField;
                }
                set {
                    this.entryMethodField = value;
                }
            }
        }
    }
}
