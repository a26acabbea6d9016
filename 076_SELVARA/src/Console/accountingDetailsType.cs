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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/settlement")]
        public partial class accountingDetailsType {
        
            private string salesOrgField;
        
            private string distrChannelField;
        
            private string divisionCodeField;
        
            private string materialCodeField;
        
            private string profitCenterField;
        
        /// <remarks/>
            public string salesOrg {
                get {
                    return this.salesOrgField;
                }
                set {
                    this.salesOrgField = value;
                }
            }
        
        /// <remarks/>
            public string distrChannel {
                get {
                    return this.distrChannelField;
                }
                set {
                    this.distrChannelField = value;
                }
            }
        
        /// <remarks/>
            public string divisionCode {
                get {
                    return this.divisionCodeField;
                }
                set {
                    this.divisionCodeField = value;
                }
            }
        
        /// <remarks/>
            public string materialCode {
                get {
                    return this.materialCodeField;
                }
                set {
                    this.materialCodeField = value;
                }
            }
        
        /// <remarks/>
            public string profitCenter {
                get {
                    return this.profitCenterField;
                }
                set {
                    this.profitCenterField = value;
                }
            }
        }
    }
}
