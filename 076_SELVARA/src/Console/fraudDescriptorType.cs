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
        public partial class fraudDescriptorType {
        
            private fraudParamterType[] fraudParametersField;
        
            private fraudScoreType[] scoresField;
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("fraudParameters")]
            public fraudParamterType[] fraudParameters {
                get {
                    return this.fraudParametersField;
                }
                set {
                    this.fraudParametersField = value;
                }
            }
        
        /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("scores")]
            public fraudScoreType[] scores {
                get {
                    return this.scoresField;
                }
                set {
                    this.scoresField = value;
                }
            }
        }
    }
}
