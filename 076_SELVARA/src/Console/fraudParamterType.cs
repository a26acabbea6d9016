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
        public partial class fraudParamterType {
        
            private descriptorType[] parametersField;
        
            private string parameterGroupNameField;
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("parameters")]
            public descriptorType[] parameters {
                get {
                    return this.parametersField;
                }
                set {
                    this.parametersField = value;
                }
            }
        
        /// <remarks/>
            public string parameterGroupName {
                get {
                    return this.parameterGroupNameField;
                }
                set {
                    this.parameterGroupNameField = value;
                }
            }
        }
    }
}
