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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/response")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(settlementResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalizeSessionResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getSessionByTokenResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(establishSessionResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(recapturePaymentReceiptResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(acknowledgeTransactionResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalyzePaymentResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(accountVerificationResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(cancelRecurringPaymentScheduleResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(modifyRecurringPaymentScheduleResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getRecurringPaymentScheduleResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(scheduleRecurringPaymentResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(voidPaymentResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(performFraudCheckResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(submitBatchResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(paymentResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(manageBatchResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(submitBatchFileResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalizeBatchRecordResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(accessLogResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(bankReturnResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(cardSecurityResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(reversalResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(adjustmentResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(refundResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(retrieveCardFromTokenResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(inquireRelatedTransactionsSummaryResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getTransactionDetailsResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(refineSearchCriteriaResultType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getCardBalanceResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getTransactionSummaryResultType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(resolveCardIssuerResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(prepaidCardResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(retrieveCardOnFolioResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(postChargeToFolioResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(updateCardOnFolioResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(addCardToFolioResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConfigurationResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(clientConfigResponseType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getCardOnFileResponseType))]
        public abstract partial class baseResponseType {
        
            private responseMetadataType metadataField;
        
        /// <remarks/>
            public responseMetadataType metadata {
                get {
                    return this.metadataField;
                }
                set {
                    this.metadataField = value;
                }
            }
        }
    }
}
