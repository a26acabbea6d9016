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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
        public partial class paymentsType {
        
            private paymentDetailsType[] paymentField;
        
            private bool splitField = false;
        
            private bool reverseOnFailureField = false;
        
            private successCriteriaTypeEnum successCriteriaField = successCriteriaTypeEnum.PARTIAL;

            private int paymentCountField = 0;
        }
    }
}
