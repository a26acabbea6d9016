using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
 
namespace SELVARA.Console
{
    
    public partial class Cytera {
        
        public partial class getSessionByTokenResponseType : baseResponseType {
            
            public sessionInputType sessionInput {
                get {
                    return this.sessionInputField;
                }
                set {
                    this.sessionInputField = value;
                }
            }
            
            public paymentSessionType session {
                get {
                    return this.sessionField;
                }
                set {
                    this.sessionField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("redirectionURLs")]
            public redirectionType[] redirectionURLs {
                get {
                    return this.redirectionURLsField;
                }
                set {
                    this.redirectionURLsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("paymentConfirmations")]
            public paymentConfirmationType[] paymentConfirmations {
                get {
                    return this.paymentConfirmationsField;
                }
                set {
                    this.paymentConfirmationsField = value;
                }
            }
            
            public fraudDescriptorType fraudDescriptor {
                get {
                    return this.fraudDescriptorField;
                }
                set {
                    this.fraudDescriptorField = value;
                }
            }
            
            public paymentScheduleDetailsType scheduleDetails {
                get {
                    return this.scheduleDetailsField;
                }
                set {
                    this.scheduleDetailsField = value;
                }
            }
            
            public postActionAccountDetailsType postActionDetails {
                get {
                    return this.postActionDetailsField;
                }
                set {
                    this.postActionDetailsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("sessionCharacteristics")]
            public descriptorType[] sessionCharacteristics {
                get {
                    return this.sessionCharacteristicsField;
                }
                set {
                    this.sessionCharacteristicsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("clientConfiguration")]
            public descriptorType[] clientConfiguration {
                get {
                    return this.clientConfigurationField;
                }
                set {
                    this.clientConfigurationField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/response")]
        [System.Xml.Serialization.XmlRootAttribute("EstablishSessionResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class establishSessionResponseType : baseResponseType {
            
            private paymentSessionType sessionField;

            public paymentSessionType session {
                get {
                    return this.sessionField;
                }
                set {
                    this.sessionField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/response")]
        [System.Xml.Serialization.XmlRootAttribute("InvalidateSessionResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class finalizeSessionResponseType : baseResponseType {
            
            private paymentSessionType sessionField;

            public paymentSessionType session {
                get {
                    return this.sessionField;
                }
                set {
                    this.sessionField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/settlement/request")]
        [System.Xml.Serialization.XmlRootAttribute("SettlementRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class settlementRequestType : baseRequestType {
            
            private settlementRequestDetailsType[] requestDetailsField;

            [System.Xml.Serialization.XmlElementAttribute("requestDetails")]
            public settlementRequestDetailsType[] requestDetails {
                get {
                    return this.requestDetailsField;
                }
                set {
                    this.requestDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/settlement/response")]
        [System.Xml.Serialization.XmlRootAttribute("SettlementResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class settlementResponseType : baseResponseType {
            
            private settlementResultType[] resultsField;

            [System.Xml.Serialization.XmlElementAttribute("results")]
            public settlementResultType[] results {
                get {
                    return this.resultsField;
                }
                set {
                    this.resultsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/request")]
        [System.Xml.Serialization.XmlRootAttribute("RefundRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class refundRequestType : baseRequestType {
            
            private identifierType[] identifierField;
            
            private identifierType[] origTransIdentifierField;
            
            private transactionType originalTransactionDetailsField;
            
            private refundTypeEnum refundTypeField;
            
            private refundDetailsType[] refundTenderDetailsField;
            
            private postActionAccountDetailsType postActionDetailsTypeField;
            
            private commentType reasonField;
            
            private groupPriceProfileType refundGroupProfileField;
            
            private descriptorType[] refundCharacteristicsField;
            
            public refundRequestType() {
                this.refundTypeField = refundTypeEnum.FULL;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("identifier")]
            public identifierType[] identifier {
                get {
                    return this.identifierField;
                }
                set {
                    this.identifierField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("origTransIdentifier")]
            public identifierType[] origTransIdentifier {
                get {
                    return this.origTransIdentifierField;
                }
                set {
                    this.origTransIdentifierField = value;
                }
            }
            
            public transactionType originalTransactionDetails {
                get {
                    return this.originalTransactionDetailsField;
                }
                set {
                    this.originalTransactionDetailsField = value;
                }
            }
            
            [System.ComponentModel.DefaultValueAttribute(refundTypeEnum.FULL)]
            public refundTypeEnum refundType {
                get {
                    return this.refundTypeField;
                }
                set {
                    this.refundTypeField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("refundTenderDetails")]
            public refundDetailsType[] refundTenderDetails {
                get {
                    return this.refundTenderDetailsField;
                }
                set {
                    this.refundTenderDetailsField = value;
                }
            }
            
            public postActionAccountDetailsType postActionDetailsType {
                get {
                    return this.postActionDetailsTypeField;
                }
                set {
                    this.postActionDetailsTypeField = value;
                }
            }
            
            public commentType reason {
                get {
                    return this.reasonField;
                }
                set {
                    this.reasonField = value;
                }
            }
            
            public groupPriceProfileType refundGroupProfile {
                get {
                    return this.refundGroupProfileField;
                }
                set {
                    this.refundGroupProfileField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("refundCharacteristics")]
            public descriptorType[] refundCharacteristics {
                get {
                    return this.refundCharacteristicsField;
                }
                set {
                    this.refundCharacteristicsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/response")]
        [System.Xml.Serialization.XmlRootAttribute("RefundResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class refundResponseType : baseResponseType {
            
            private accountDetailsType accountDetailsField;
            
            private refundResultType[] refundResultsField;
            
            private descriptorType[] refundCharacteristicsField;
            
            public accountDetailsType accountDetails {
                get {
                    return this.accountDetailsField;
                }
                set {
                    this.accountDetailsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("refundResults")]
            public refundResultType[] refundResults {
                get {
                    return this.refundResultsField;
                }
                set {
                    this.refundResultsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("refundCharacteristics")]
            public descriptorType[] refundCharacteristics {
                get {
                    return this.refundCharacteristicsField;
                }
                set {
                    this.refundCharacteristicsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/request")]
        [System.Xml.Serialization.XmlRootAttribute("ReversalRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class reversalRequestType : baseRequestType {
            
            private commentType reasonField;
            
            private string acctDateField;
            
            private reversalDetailType[] reversalDetailsField;
            
            public commentType reason {
                get {
                    return this.reasonField;
                }
                set {
                    this.reasonField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute()]
            public string acctDate {
                get {
                    return this.acctDateField;
                }
                set {
                    this.acctDateField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("reversalDetails")]
            public reversalDetailType[] reversalDetails {
                get {
                    return this.reversalDetailsField;
                }
                set {
                    this.reversalDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/response")]
        [System.Xml.Serialization.XmlRootAttribute("ReversalResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class reversalResponseType : baseResponseType {
            
            private revDetailType[] reversalResultsField;
            
            private descriptorType[] reversalCharacteristicsField;
            
            [System.Xml.Serialization.XmlElementAttribute("reversalResults")]
            public revDetailType[] reversalResults {
                get {
                    return this.reversalResultsField;
                }
                set {
                    this.reversalResultsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("reversalCharacteristics")]
            public descriptorType[] reversalCharacteristics {
                get {
                    return this.reversalCharacteristicsField;
                }
                set {
                    this.reversalCharacteristicsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("FinalizePaymentRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class finalyzePaymentRequestType : baseRequestType {
            
            private processorConfirmationType[] confirmationField;
            
            private identifierType[] transIdentifierField;
            
            private identifierType[] origTransIdentifierField;
            
            private cpCardDescriptorType cpCardDescriptorField;
            
            private string receiptImageField;
            
            private descriptorType[] receiptDetailsField;
            
            [System.Xml.Serialization.XmlElementAttribute("confirmation")]
            public processorConfirmationType[] confirmation {
                get {
                    return this.confirmationField;
                }
                set {
                    this.confirmationField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("transIdentifier")]
            public identifierType[] transIdentifier {
                get {
                    return this.transIdentifierField;
                }
                set {
                    this.transIdentifierField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("origTransIdentifier")]
            public identifierType[] origTransIdentifier {
                get {
                    return this.origTransIdentifierField;
                }
                set {
                    this.origTransIdentifierField = value;
                }
            }
            
            public cpCardDescriptorType cpCardDescriptor {
                get {
                    return this.cpCardDescriptorField;
                }
                set {
                    this.cpCardDescriptorField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute()]
            public string receiptImage {
                get {
                    return this.receiptImageField;
                }
                set {
                    this.receiptImageField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("receiptDetails")]
            public descriptorType[] receiptDetails {
                get {
                    return this.receiptDetailsField;
                }
                set {
                    this.receiptDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("FinalizePaymentResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class finalyzePaymentResponseType : baseResponseType {
            
            private processorConfirmationType[] confirmationField;
            
            private descriptorType[] responseDataField;
            
            [System.Xml.Serialization.XmlElementAttribute("confirmation")]
            public processorConfirmationType[] confirmation {
                get {
                    return this.confirmationField;
                }
                set {
                    this.confirmationField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("responseData")]
            public descriptorType[] responseData {
                get {
                    return this.responseDataField;
                }
                set {
                    this.responseDataField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("acknowledgementRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class acknowledgeTransactionRequestType : baseRequestType {
            
            private identifierType[] transIdentifierField;
            
            private amountType acknAmountField;
            
            private string acknTimeField;
            
            [System.Xml.Serialization.XmlElementAttribute("transIdentifier")]
            public identifierType[] transIdentifier {
                get {
                    return this.transIdentifierField;
                }
                set {
                    this.transIdentifierField = value;
                }
            }
            
            public amountType acknAmount {
                get {
                    return this.acknAmountField;
                }
                set {
                    this.acknAmountField = value;
                }
            }
            
            public string acknTime {
                get {
                    return this.acknTimeField;
                }
                set {
                    this.acknTimeField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("acknowledgementResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class acknowledgeTransactionResponseType : baseResponseType {
            
            private descriptorType[] otherAcknDetailsField;
            
            [System.Xml.Serialization.XmlElementAttribute("otherAcknDetails")]
            public descriptorType[] otherAcknDetails {
                get {
                    return this.otherAcknDetailsField;
                }
                set {
                    this.otherAcknDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("recapturePaymentReceiptRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class recapturePaymentReceiptRequestType : baseRequestType {
            
            private identifierType[] transIdentifierField;
            
            private byte[] receiptImageField;
            
            private descriptorType[] receiptDetailsField;
            
            [System.Xml.Serialization.XmlElementAttribute("transIdentifier")]
            public identifierType[] transIdentifier {
                get {
                    return this.transIdentifierField;
                }
                set {
                    this.transIdentifierField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] receiptImage {
                get {
                    return this.receiptImageField;
                }
                set {
                    this.receiptImageField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("receiptDetails")]
            public descriptorType[] receiptDetails {
                get {
                    return this.receiptDetailsField;
                }
                set {
                    this.receiptDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("recapturePaymentReceiptResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class recapturePaymentReceiptResponseType : baseResponseType {
            
            private descriptorType[] otherResponseDetailsField;
            
            [System.Xml.Serialization.XmlElementAttribute("otherResponseDetails")]
            public descriptorType[] otherResponseDetails {
                get {
                    return this.otherResponseDetailsField;
                }
                set {
                    this.otherResponseDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/request")]
        [System.Xml.Serialization.XmlRootAttribute("AdjustmentRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class adjustmentRequestType : baseRequestType {
            
            private accountDetailsType acctDetailsField;
            
            private commentType reasonField;
            
            private System.DateTime acctDateField;
            
            private amountType adjAmountField;
            
            private string pmtIdField;
            
            private string origPaymentIdField;
            
            public accountDetailsType acctDetails {
                get {
                    return this.acctDetailsField;
                }
                set {
                    this.acctDetailsField = value;
                }
            }
            
            public commentType reason {
                get {
                    return this.reasonField;
                }
                set {
                    this.reasonField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
            public System.DateTime acctDate {
                get {
                    return this.acctDateField;
                }
                set {
                    this.acctDateField = value;
                }
            }
            
            public amountType adjAmount {
                get {
                    return this.adjAmountField;
                }
                set {
                    this.adjAmountField = value;
                }
            }
            
            public string pmtId {
                get {
                    return this.pmtIdField;
                }
                set {
                    this.pmtIdField = value;
                }
            }
            
            public string origPaymentId {
                get {
                    return this.origPaymentIdField;
                }
                set {
                    this.origPaymentIdField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/response")]
        [System.Xml.Serialization.XmlRootAttribute("AdjustmentResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class adjustmentResponseType : baseResponseType {
            
            private accountDetailsType acctDetailsTypeField;
            
            private miscPmtResponseType adjustmentResultsField;
            
            private descriptorType[] adjustmentCharacteristicsField;
            
            public accountDetailsType acctDetailsType {
                get {
                    return this.acctDetailsTypeField;
                }
                set {
                    this.acctDetailsTypeField = value;
                }
            }
            
            public miscPmtResponseType adjustmentResults {
                get {
                    return this.adjustmentResultsField;
                }
                set {
                    this.adjustmentResultsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("adjustmentCharacteristics")]
            public descriptorType[] adjustmentCharacteristics {
                get {
                    return this.adjustmentCharacteristicsField;
                }
                set {
                    this.adjustmentCharacteristicsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("PerformFraudCheckRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class performFraudCheckRequestType : baseRequestType {
            
            private cardRequestType[] cardRequestsField;
            
            private fraudDescriptorType fraudDescriptorField;
            
            private transactionType txnTypeField;
            
            [System.Xml.Serialization.XmlElementAttribute("cardRequests")]
            public cardRequestType[] cardRequests {
                get {
                    return this.cardRequestsField;
                }
                set {
                    this.cardRequestsField = value;
                }
            }
            
            public fraudDescriptorType fraudDescriptor {
                get {
                    return this.fraudDescriptorField;
                }
                set {
                    this.fraudDescriptorField = value;
                }
            }
            
            public transactionType txnType {
                get {
                    return this.txnTypeField;
                }
                set {
                    this.txnTypeField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("PerformFraudCheckResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class performFraudCheckResponseType : baseResponseType {
            
            private cardResponseType[] cardResponsesField;
            
            private string fraudGroupingIdField;
            
            private fraudScoreType scoresField;
            
            [System.Xml.Serialization.XmlElementAttribute("cardResponses")]
            public cardResponseType[] cardResponses {
                get {
                    return this.cardResponsesField;
                }
                set {
                    this.cardResponsesField = value;
                }
            }
            
            public string fraudGroupingId {
                get {
                    return this.fraudGroupingIdField;
                }
                set {
                    this.fraudGroupingIdField = value;
                }
            }
            
            public fraudScoreType scores {
                get {
                    return this.scoresField;
                }
                set {
                    this.scoresField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("ValidateCardRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class accountVerificationRequestType : baseRequestType {
            
            private postActionAccountDetailsType postActionDetailsTypeField;
            
            private paymentCardType accountVerificationDetailsField;
            
            private personProfileType cardHolderProfileField;
            
            private fraudDescriptorType fraudDescriptorField;
            
            private captureMethodEnum cardEntryModeField;
            
            private bool cardEntryModeFieldSpecified;
            
            private cardTxnTypeEnum cardTxnTypeField;
            
            private bool cardTxnTypeFieldSpecified;
            
            private transactionType txnTypeField;
            
            public postActionAccountDetailsType postActionDetailsType {
                get {
                    return this.postActionDetailsTypeField;
                }
                set {
                    this.postActionDetailsTypeField = value;
                }
            }
            
            public paymentCardType accountVerificationDetails {
                get {
                    return this.accountVerificationDetailsField;
                }
                set {
                    this.accountVerificationDetailsField = value;
                }
            }
            
            public personProfileType cardHolderProfile {
                get {
                    return this.cardHolderProfileField;
                }
                set {
                    this.cardHolderProfileField = value;
                }
            }
            
            public fraudDescriptorType fraudDescriptor {
                get {
                    return this.fraudDescriptorField;
                }
                set {
                    this.fraudDescriptorField = value;
                }
            }
            
            public captureMethodEnum cardEntryMode {
                get {
                    return this.cardEntryModeField;
                }
                set {
                    this.cardEntryModeField = value;
                }
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool cardEntryModeSpecified {
                get {
                    return this.cardEntryModeFieldSpecified;
                }
                set {
                    this.cardEntryModeFieldSpecified = value;
                }
            }
            
            public cardTxnTypeEnum cardTxnType {
                get {
                    return this.cardTxnTypeField;
                }
                set {
                    this.cardTxnTypeField = value;
                }
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool cardTxnTypeSpecified {
                get {
                    return this.cardTxnTypeFieldSpecified;
                }
                set {
                    this.cardTxnTypeFieldSpecified = value;
                }
            }
            
            public transactionType txnType {
                get {
                    return this.txnTypeField;
                }
                set {
                    this.txnTypeField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("ValidateCardResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class accountVerificationResponseType : baseResponseType {
            
            private accountVerificationResultType resultsField;
            
            public accountVerificationResultType results {
                get {
                    return this.resultsField;
                }
                set {
                    this.resultsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/inquiry/request")]
        [System.Xml.Serialization.XmlRootAttribute("ResolveCardIssuerRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class resolveCardIssuerRequestType : baseRequestType {
            
            private cardSearchCriterionType cardIssuerResolutionCriteriaField;
            
            public cardSearchCriterionType cardIssuerResolutionCriteria {
                get {
                    return this.cardIssuerResolutionCriteriaField;
                }
                set {
                    this.cardIssuerResolutionCriteriaField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/inquiry/response")]
        [System.Xml.Serialization.XmlRootAttribute("ResolveCardIssuerResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public class resolveCardIssuerResponseType : baseResponseType {
            
            private cardTypeDetailsResultType resultsField;
            
            public cardTypeDetailsResultType results {
                get {
                    return this.resultsField;
                }
                set {
                    this.resultsField = value;
                }
            }
        }
    }
    
}
