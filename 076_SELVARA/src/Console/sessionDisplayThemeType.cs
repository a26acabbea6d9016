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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession")]
        public partial class sessionDisplayThemeType {
        
            private string themeIDField;
        
            private descriptorType[] themeCharacteristicsField;
        
        /// <remarks/>
            public string themeID {
                get {
                    return this.themeIDField;
                }
                set {
                    this.themeIDField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("themeCharacteristics")]
            public descriptorType[] themeCharacteristics {
                get {
                    return this.themeCharacteristicsField;
                }
                set {
                    this.themeCharacteristicsField = value;
                }
            }
        }
    }
}
