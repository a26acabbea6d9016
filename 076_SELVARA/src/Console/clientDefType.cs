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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/clientconfig")]
        public partial class clientDefType {
        
            private string nameField;
        
            private string clientCdField;
        
            private string statusField;
        
            private status clientDefStatusField;
        
            private System.DateTime clientActiveDtField;
        
            private string sorNameField;
        
            private string signaturePublicKeyAliasField;
        
            private descriptorType[] descriptorField;
        
        /// <remarks/>
            public string name {
                get {
                    return this.nameField;
                }
                set {
                    this.nameField = value;
                }
            }
        
        /// <remarks/>
            public string clientCd {
                get {
                    return this.clientCdField;
                }
                set {
                    this.clientCdField = value;
                }
            }
        
        /// <remarks/>
            public string status {
                get {
                    return this.statusField;
                }
                set {
                    this.statusField = value;
                }
            }
        
        /// <remarks/>
            public status clientDefStatus {
                get {
                    return this.clientDefStatusField;
                }
                set {
                    this.clientDefStatusField = value;
                }
            }
        
        /// <remarks/>
            public System.DateTime clientActiveDt {
                get {
                    return this.clientActiveDtField;
                }
                set {
                    this.clientActiveDtField = value;
                }
            }
        
        /// <remarks/>
            public string sorName {
                get {
                    return this.sorNameField;
                }
                set {
                    this.sorNameField = value;
                }
            }
        
        /// <remarks/>
            public string signaturePublicKeyAlias {
                get {
                    return this.signaturePublicKeyAliasField;
                }
                set {
                    this.signaturePublicKeyAliasField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("descriptor")]
            public descriptorType[] descriptor {
                get {
                    return this.descriptorField;
                }
                set {
                    this.descriptorField = value;
                }
            }
        }
    }
}
