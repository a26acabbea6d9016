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
        public partial class taskDetailsType {
        
            private string taskIDField;
        
            private string sourceTaskIDField;
        
            private int taskPriorityField;
        
            private bool taskPriorityFieldSpecified;
        
            private System.DateTime expiresOnField;
        
            private bool expiresOnFieldSpecified;
        
            private callBackDetailsType[] callBackDetailsField;
        
        /// <remarks/>
            public string taskID {
                get {
                    return this.taskIDField;
                }
                set {
                    this.taskIDField = value;
                }
            }
        
        /// <remarks/>
            public string sourceTaskID {
                get {
                    return this.sourceTaskIDField;
                }
                set {
                    this.sourceTaskIDField = value;
                }
            }
        
        /// <remarks/>
            public int taskPriority {
                get {
                    return this.taskPriorityField;
                }
                set {
                    this.taskPriorityField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool taskPrioritySpecified {
                get {
                    return this.taskPriorityFieldSpecified;
                }
                set {
                    this.taskPriorityFieldSpecified = value;
                }
            }
        
        /// <remarks/>
            public System.DateTime expiresOn {
                get {
                    return this.expiresOnField;
                }
                set {
                    this.expiresOnField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool expiresOnSpecified {
                get {
                    return this.expiresOnFieldSpecified;
                }
                set {
                    this.expiresOnFieldSpecified = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("callBackDetails")]
            public callBackDetailsType[] callBackDetails {
                get {
                    return this.callBackDetailsField;
                }
                set {
                    this.callBackDetailsField = value;
                }
            }
        }
    }
}
