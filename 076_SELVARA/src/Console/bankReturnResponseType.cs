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
        public partial class bankReturnResponseType : baseResponseType {
        
            private bankReturnDetailType[] bankReturnResultsField;
        
            private descriptorType[] bankReturnCharacteristicsField;
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("bankReturnResults")]
            public bankReturnDetailType[] bankReturnResults {
                get {
                    return this.bankReturnResultsField;
                }
                set {
                    this.bankReturnResultsField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("bankReturnCharacteristics")]
            public descriptorType[] bankReturnCharacteristics {
                get {
                    return this.bankReturnCharacteristicsField;
                }
                set {
                    this.bankReturnCharacteristicsField = value;
                }
            }
        }
    }
}
