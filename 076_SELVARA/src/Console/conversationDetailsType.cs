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
        public partial class conversationDetailsType {
        
            private string conversationIDField;
        
            private string correlationIDField;
        
            private string sessionIDField;
        
            private string sequenceIDField;
        
            private bool sequenceIDFieldSpecified;
        
        /// <remarks/>
            public string conversationID {
                get {
                    return this.conversationIDField;
                }
                set {
                    this.conversationIDField = value;
                }
            }
        
        /// <remarks/>
            public string correlationID {
                get {
                    return this.correlationIDField;
                }
                set {
                    this.correlationIDField = value;
                }
            }
        
        /// <remarks/>
            public string sessionID {
                get {
                    return this.sessionIDField;
                }
                set {
                    this.sessionIDField = value;
                }
            }
        
        /// <remarks/>
            public string sequenceID;

            /// <remarks/>
            public void setSequenceID(int sequenceIDValue)
            {
                this.sequenceID = sequenceIDValue.ToString();
                this.sequenceIDFieldSpecified = true;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool sequenceIDSpecified {
                get {
                    return this.sequenceIDFieldSpecified;
                }
                set {
                    this.sequenceIDFieldSpecified = value;
                }
            }
        }
    }
}
