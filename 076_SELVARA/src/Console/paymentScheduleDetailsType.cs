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
        public partial class paymentScheduleDetailsType {
        
            private string identifierField;
        
            private scheduleDurationType scheduleDurationField;
        
            private ScheduleFrequencyTypeEnum frequencyField;
        
            private scheduleQualifierType scheduleQualifierField;
        
            private amountType recrPmtAmountField;
        
            private amountType totalAmountField;
        
            private amountType initialOneTimeAmountField;
        
            private ScheduleStatusTypeEnum scheduleStatusField;
        
        /// <remarks/>
            public string identifier {
                get {
                    return this.identifierField;
                }
                set {
                    this.identifierField = value;
                }
            }
        
        /// <remarks/>
            public scheduleDurationType scheduleDuration {
                get {
                    return this.scheduleDurationField;
                }
                set {
                    this.scheduleDurationField = value;
                }
            }
        
        /// <remarks/>
            public ScheduleFrequencyTypeEnum frequency {
                get {
                    return this.frequencyField;
                }
                set {
                    this.frequencyField = value;
                }
            }
        
        /// <remarks/>
            public scheduleQualifierType scheduleQualifier {
                get {
                    return this.scheduleQualifierField;
                }
                set {
                    this.scheduleQualifierField = value;
                }
            }
        
        /// <remarks/>
            public amountType recrPmtAmount {
                get {
                    return this.recrPmtAmountField;
                }
                set {
                    this.recrPmtAmountField = value;
                }
            }
        
        /// <remarks/>
            public amountType totalAmount {
                get {
                    return this.totalAmountField;
                }
                set {
                    this.totalAmountField = value;
                }
            }
        
        /// <remarks/>
            public amountType initialOneTimeAmount {
                get {
                    return this.initialOneTimeAmountField;
                }
                set {
                    this.initialOneTimeAmountField = value;
                }
            }
        
        /// <remarks/>
            public ScheduleStatusTypeEnum scheduleStatus {
                get {
                    return this.scheduleStatusField;
                }
                set {
                    this.scheduleStatusField = value;
                }
            }
        }
    }
}
