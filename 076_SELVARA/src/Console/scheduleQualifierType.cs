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
        public partial class scheduleQualifierType {
        
            private DayOfWeekTypeEnum dayOfWeekField;
        
            private OrdinalTypeEnum ordinalField;
        
        /// <remarks/>
            public DayOfWeekTypeEnum dayOfWeek {
                get {
                    return this.dayOfWeekField;
                }
                set {
                    this.dayOfWeekField = value;
                }
            }
        
        /// <remarks/>
            public OrdinalTypeEnum ordinal {
                get {
                    return this.ordinalField;
                }
                set {
                    this.ordinalField = value;
                }
            }
        }
    }
}
