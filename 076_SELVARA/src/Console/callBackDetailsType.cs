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
        public partial class callBackDetailsType {
        
            private callBackTypeEnum typeField;
        
            private string callBackAddressField;
        
            private string callerDCField;
        
        /// <remarks/>
            public callBackTypeEnum type {
                get {
                    return this.typeField;
                }
                set {
                    this.typeField = value;
                }
            }
        
        /// <remarks/>
            public string callBackAddress {
                get {
                    return this.callBackAddressField;
                }
                set {
                    this.callBackAddressField = value;
                }
            }
        
        /// <remarks/>
            public string callerDC {
                get {
                    return this.callerDCField;
                }
                set {
                    this.callerDCField = value;
                }
            }
        }
    }
}
