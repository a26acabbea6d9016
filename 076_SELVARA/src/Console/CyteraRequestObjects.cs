using System;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    public partial class Cytera
    {
        
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(settlementRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalizeSessionRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getSessionByTokenRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(establishSessionRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(recapturePaymentReceiptRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(acknowledgeTransactionRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalyzePaymentRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(accountVerificationRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(modifyRecurringPaymentScheduleRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(cancelRecurringPaymentScheduleRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getRecurringPaymentScheduleRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(voidPaymentRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(performFraudCheckRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(submitBatchRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(paymentRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(scheduleRecurringPaymentRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(manageBatchRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(submitBatchFileRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getBatchFileRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(finalizeBatchRecordRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(accessLogRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(cardSecurityRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(adjustmentRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(reversalRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(refundRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getCardBalanceRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(retrieveCardFromTokenRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(inquireRelatedTransactionsSummaryRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(refineSearchCriteriaRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getTransactionDetailsRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getTransactionSummaryRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(resolveCardIssuerRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(voidPrepaidCardActionRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(processPrepaidCardActionRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(retrieveCardOnFolioRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(postChargeToFolioRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(updateCardOnFolioRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(addCardToFolioRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReplicateConfigurationRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ManageConfigurationRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(clientConfigRequestType))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(getCardOnFileRequestType))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public abstract partial class baseRequestType
        {
            
            private requestMetadataType metadataField;
            
            private requestTypeEnum requestTypeField;
            
            public requestMetadataType metadata
            {
                get
                {
                    return this.metadataField;
                }
                set
                {
                    this.metadataField = value;
                }
            }
            
            public requestTypeEnum requestType
            {
                get
                {
                    return this.requestTypeField;
                }
                set
                {
                    this.requestTypeField = value;
                }
            }
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/misc/request")]
        public partial class voidRefundRequestType : baseRequestType
        {
            
            private identifierType[] identifierField;
            
            private transactionType originalTransactionDetailsField;
            
            private refundDetailsType[] refundTenderDetailsField;
            
            private commentType reasonField;
            
            private descriptorType[] voidCharacteristicsField;
            
            [System.Xml.Serialization.XmlElementAttribute("identifier")]
            public identifierType[] identifier
            {
                get
                {
                    return this.identifierField;
                }
                set
                {
                    this.identifierField = value;
                }
            }
            
            public transactionType originalTransactionDetails
            {
                get
                {
                    return this.originalTransactionDetailsField;
                }
                set
                {
                    this.originalTransactionDetailsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("refundTenderDetails")]
            public refundDetailsType[] refundTenderDetails
            {
                get
                {
                    return this.refundTenderDetailsField;
                }
                set
                {
                    this.refundTenderDetailsField = value;
                }
            }
            
            public commentType reason
            {
                get
                {
                    return this.reasonField;
                }
                set
                {
                    this.reasonField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("voidCharacteristics")]
            public descriptorType[] voidCharacteristics
            {
                get
                {
                    return this.voidCharacteristicsField;
                }
                set
                {
                    this.voidCharacteristicsField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
        public partial class certInfoType
        {
            
            private string certContentField;
            
            private string caPublicCertField;
            
            public string certContent
            {
                get
                {
                    return this.certContentField;
                }
                set
                {
                    this.certContentField = value;
                }
            }
            
            public string caPublicCert
            {
                get
                {
                    return this.caPublicCertField;
                }
                set
                {
                    this.caPublicCertField = value;
                }
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/giftcards")]
        public partial class prepaidCardDetailsType
        {
            
            private paymentCardType cardDetailsField;
            
            private string expirationDateField;
            
            private captureMethodEnum captureMethodField;
            
            private cardTxnTypeEnum cardTxnTypeField;

            private bool cardTxnTypeFieldSpecified;
            
            private cardOriginEnum cardOriginTypeField;
            
            public paymentCardType cardDetails
            {
                get
                {
                    return this.cardDetailsField;
                }
                set
                {
                    this.cardDetailsField = value;
                }
            }
            
            public string expirationDate
            {
                get
                {
                    return this.expirationDateField;
                }
                set
                {
                    this.expirationDateField = value;
                }
            }
            
            public captureMethodEnum captureMethod
            {
                get
                {
                    return this.captureMethodField;
                }
                set
                {
                    this.captureMethodField = value;
                }
            }
            
            public cardTxnTypeEnum cardTxnType
            {
                get
                {
                    return this.cardTxnTypeField;
                }
                set
                {
                    this.cardTxnTypeField = value;
                }
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool cardTxnTypeSpecified
            {
                get
                {
                    return this.cardTxnTypeFieldSpecified;
                }
                set
                {
                    this.cardTxnTypeFieldSpecified = value;
                }
            }
            
            public cardOriginEnum cardOriginType
            {
                get
                {
                    return this.cardOriginTypeField;
                }
                set
                {
                    this.cardOriginTypeField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/configmgmt")]
        public partial class configurationIdentificationType
        {
            
            private string idField;
            
            private targetTypeEnum targetTypeField;
            
            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
            
            public targetTypeEnum targetType
            {
                get
                {
                    return this.targetTypeField;
                }
                set
                {
                    this.targetTypeField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/configmgmt")]
        public partial class configurationType
        {
            
            private configurationIdentificationType identifierField;
            
            private configurationDetailsType[] configParametersField;
            
            public configurationIdentificationType identifier
            {
                get
                {
                    return this.identifierField;
                }
                set
                {
                    this.identifierField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("configParameters")]
            public configurationDetailsType[] configParameters
            {
                get
                {
                    return this.configParametersField;
                }
                set
                {
                    this.configParametersField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
        public partial class cryptoMetadataType
        {
            
            private keyInfoType keyInfoField;
            
            private certInfoType certInfoField;
            
            public keyInfoType keyInfo
            {
                get
                {
                    return this.keyInfoField;
                }
                set
                {
                    this.keyInfoField = value;
                }
            }
            
            public certInfoType certInfo
            {
                get
                {
                    return this.certInfoField;
                }
                set
                {
                    this.certInfoField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
        public partial class phoneNumberType
        {

            private string phoneNumberField;

            private PhoneTypeEnum typeField;

            public string phoneNumber
            {
                get
                {
                    return this.phoneNumberField;
                }
                set
                {
                    this.phoneNumberField = value;
                }
            }

            public PhoneTypeEnum type
            {
                get
                {
                    return this.typeField;
                }
                set
                {
                    this.typeField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public partial class originDetailsType
        {
            
            private originTypeEnum typeField;
            
            private channelTypeEnum channelTypeField;
            
            private string electronicCommIndicatorField;
            
            private locationInfoType locationField;
            
            public originTypeEnum type
            {
                get
                {
                    return this.typeField;
                }
                set
                {
                    this.typeField = value;
                }
            }
            
            public channelTypeEnum channelType
            {
                get
                {
                    return this.channelTypeField;
                }
                set
                {
                    this.channelTypeField = value;
                }
            }
            
            public string electronicCommIndicator
            {
                get
                {
                    return this.electronicCommIndicatorField;
                }
                set
                {
                    this.electronicCommIndicatorField = value;
                }
            }
            
            public locationInfoType location
            {
                get
                {
                    return this.locationField;
                }
                set
                {
                    this.locationField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public partial class clientDetailsType
        {
            
            private string idField;
            
            private string sourceIdField;
            
            private string nameField;
            public string type;
            
            private clientType typeField;
            
            private bool typeFieldSpecified;
            
            private string businessSegmentCDField;
            
            private string companyCodeField;
            
            private string salesOrgCodeField;
            
            private string retailCustomerCodeField;
            
            private string merchantIDField;
            
            private LineOfBusinessTypeEnum[] lineOfBusinessCodesField;
            
            private string[] merchantCategoryCodesField;
            
            private string tierCodeField;
            
            private descriptorType[] clientPropertiesField;
            
            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
            
            public string sourceId
            {
                get
                {
                    return this.sourceIdField;
                }
                set
                {
                    this.sourceIdField = value;
                }
            }
            
            public string name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public void setType(clientType typeValue)
            {
                this.type = typeValue.ToString();
            }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool typeSpecified
            {
                get
                {
                    return this.typeFieldSpecified;
                }
                set
                {
                    this.typeFieldSpecified = value;
                }
            }
            
            public string businessSegmentCD
            {
                get
                {
                    return this.businessSegmentCDField;
                }
                set
                {
                    this.businessSegmentCDField = value;
                }
            }
            
            public string companyCode
            {
                get
                {
                    return this.companyCodeField;
                }
                set
                {
                    this.companyCodeField = value;
                }
            }
            
            public string salesOrgCode
            {
                get
                {
                    return this.salesOrgCodeField;
                }
                set
                {
                    this.salesOrgCodeField = value;
                }
            }
            
            public string retailCustomerCode
            {
                get
                {
                    return this.retailCustomerCodeField;
                }
                set
                {
                    this.retailCustomerCodeField = value;
                }
            }
            
            public string merchantID
            {
                get
                {
                    return this.merchantIDField;
                }
                set
                {
                    this.merchantIDField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("lineOfBusinessCodes")]
            public LineOfBusinessTypeEnum[] lineOfBusinessCodes
            {
                get
                {
                    return this.lineOfBusinessCodesField;
                }
                set
                {
                    this.lineOfBusinessCodesField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("merchantCategoryCodes")]
            public string[] merchantCategoryCodes
            {
                get
                {
                    return this.merchantCategoryCodesField;
                }
                set
                {
                    this.merchantCategoryCodesField = value;
                }
            }
            
            public string tierCode
            {
                get
                {
                    return this.tierCodeField;
                }
                set
                {
                    this.tierCodeField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("clientProperties")]
            public descriptorType[] clientProperties
            {
                get
                {
                    return this.clientPropertiesField;
                }
                set
                {
                    this.clientPropertiesField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public partial class requestSourceType
        {
            
            private clientDetailsType clientField;
            
            private originDetailsType requestOriginField;
            
            private deviceDetailsType sourceDeviceField;
            
            private deviceDetailsType captureDeviceField;
            
            public clientDetailsType client
            {
                get
                {
                    return this.clientField;
                }
                set
                {
                    this.clientField = value;
                }
            }
            
            public originDetailsType requestOrigin
            {
                get
                {
                    return this.requestOriginField;
                }
                set
                {
                    this.requestOriginField = value;
                }
            }
            
            public deviceDetailsType sourceDevice
            {
                get
                {
                    return this.sourceDeviceField;
                }
                set
                {
                    this.sourceDeviceField = value;
                }
            }
            
            public deviceDetailsType captureDevice
            {
                get
                {
                    return this.captureDeviceField;
                }
                set
                {
                    this.captureDeviceField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public partial class requestIdentityType
        {
            
            private string idField;
            
            private conversationDetailsType conversationDetailsField;
            
            public string id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
            
            public conversationDetailsType conversationDetails
            {
                get
                {
                    return this.conversationDetailsField;
                }
                set
                {
                    this.conversationDetailsField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common/request")]
        public partial class requestMetadataType
        {
            
            private requestIdentityType idField;
            
            private string busDateField;
            
            private bool busDateFieldSpecified;
            
            private string localBusTimeField;
            
            private string requestTimeField;

            public string requestTime = BaseRout.TotalMillisecondsSince1970(DateTime.Now);
            
            private requestSourceType sourceField;
            
            private taskDetailsType taskDetailsField;
            
            private cryptoMetadataType cryptoMetadataField;
            
            private personProfileType personDataField;
            
            private string localeField;
            
            private string charEncodingField;
            
            public requestIdentityType id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }
            
            public string busDate
            {
                get
                {
                    return this.busDateField;
                }
                set
                {
                    this.busDateField = value;
                }
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool busDateSpecified
            {
                get
                {
                    return this.busDateFieldSpecified;
                }
                set
                {
                    this.busDateFieldSpecified = value;
                }
            }
            
            public string localBusTime
            {
                get
                {
                    return this.localBusTimeField;
                }
                set
                {
                    this.localBusTimeField = value;
                }
            }
            
            public requestSourceType source
            {
                get
                {
                    return this.sourceField;
                }
                set
                {
                    this.sourceField = value;
                }
            }
            
            public taskDetailsType taskDetails
            {
                get
                {
                    return this.taskDetailsField;
                }
                set
                {
                    this.taskDetailsField = value;
                }
            }
            
            public cryptoMetadataType cryptoMetadata
            {
                get
                {
                    return this.cryptoMetadataField;
                }
                set
                {
                    this.cryptoMetadataField = value;
                }
            }
            
            public personProfileType personData
            {
                get
                {
                    return this.personDataField;
                }
                set
                {
                    this.personDataField = value;
                }
            }
            
            public string locale
            {
                get
                {
                    return this.localeField;
                }
                set
                {
                    this.localeField = value;
                }
            }
            
            public string charEncoding
            {
                get
                {
                    return this.charEncodingField;
                }
                set
                {
                    this.charEncodingField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/folio/request")]
        public partial class retrieveCardOnFolioRequestType : baseRequestType {
            
            private accountDetailsType accountDetailsField;
            
            private string matchingPmtIdField;
            
            public accountDetailsType accountDetails {
                get {
                    return this.accountDetailsField;
                }
                set {
                    this.accountDetailsField = value;
                }
            }
            
            public string matchingPmtId {
                get {
                    return this.matchingPmtIdField;
                }
                set {
                    this.matchingPmtIdField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/folio/request")]
        public partial class updateCardOnFolioRequestType : baseRequestType {
            
            private accountDetailsType accountDetailsField;
            
            private cardDisplayType paymentField;
            
            public accountDetailsType accountDetails {
                get {
                    return this.accountDetailsField;
                }
                set {
                    this.accountDetailsField = value;
                }
            }
            
            public cardDisplayType payment {
                get {
                    return this.paymentField;
                }
                set {
                    this.paymentField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("VoidPaymentRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class voidPaymentRequestType : baseRequestType
        {
            
            private identifierType[] identifierField;
            
            private paymentDataType originalPaymentDetailsField;
            
            private paymentConfirmationType originalPaymentConfirmationField;
            
            private cpCardDescriptorType reversalEmvTagsField;
            
            private string reasonField;
            
            private descriptorType[] voidCharacteristicsField;
            
            [System.Xml.Serialization.XmlElementAttribute("identifier")]
            public identifierType[] identifier
            {
                get
                {
                    return this.identifierField;
                }
                set
                {
                    this.identifierField = value;
                }
            }
            
            public paymentDataType originalPaymentDetails
            {
                get
                {
                    return this.originalPaymentDetailsField;
                }
                set
                {
                    this.originalPaymentDetailsField = value;
                }
            }
            
            public paymentConfirmationType originalPaymentConfirmation
            {
                get
                {
                    return this.originalPaymentConfirmationField;
                }
                set
                {
                    this.originalPaymentConfirmationField = value;
                }
            }
            
            public cpCardDescriptorType reversalEmvTags
            {
                get
                {
                    return this.reversalEmvTagsField;
                }
                set
                {
                    this.reversalEmvTagsField = value;
                }
            }
            
            public string reason
            {
                get
                {
                    return this.reasonField;
                }
                set
                {
                    this.reasonField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("voidCharacteristics")]
            public descriptorType[] voidCharacteristics
            {
                get
                {
                    return this.voidCharacteristicsField;
                }
                set
                {
                    this.voidCharacteristicsField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("PaymentResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class paymentResponseType : baseResponseType
        {
            
            private paymentResultType[] resultsField;
            
            [System.Xml.Serialization.XmlElementAttribute("results")]
            public paymentResultType[] results
            {
                get
                {
                    return this.resultsField;
                }
                set
                {
                    this.resultsField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
        [System.Xml.Serialization.XmlRootAttribute("VoidPaymentResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class voidPaymentResponseType : baseResponseType
        {
            
            private paymentConfirmationType voidConfirmationField;
            
            public paymentConfirmationType voidConfirmation
            {
                get
                {
                    return this.voidConfirmationField;
                }
                set
                {
                    this.voidConfirmationField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/request")]
        [System.Xml.Serialization.XmlRootAttribute("GetSessionByTokenRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class getSessionByTokenRequestType : baseRequestType
        {
            
            private sessionTokenType sessionTokenField;
            
            public sessionTokenType sessionToken
            {
                get
                {
                    return this.sessionTokenField;
                }
                set
                {
                    this.sessionTokenField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/request")]
        [System.Xml.Serialization.XmlRootAttribute("EstablishSessionRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class establishSessionRequestType : baseRequestType
        {
            
            private redirectionType[] redirectionURLsField;
            
            private sessionTypeEnum sessionTypeField;
            
            private string encryptedSessionInputField;
            
            private sessionInputType sessionInputField;
            
            private sessionDisplayThemeType themeField;
            
            private fraudDescriptorType fraudDescriptorField;
            
            private paymentScheduleDetailsType scheduleDetailsField;
            
            private postActionAccountDetailsType accountActionDetailsField;
            
            private descriptorType[] sessionCharacteristicsField;
            
            public establishSessionRequestType()
            {
                this.sessionTypeField = sessionTypeEnum.PAYMENT;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("redirectionURLs")]
            public redirectionType[] redirectionURLs
            {
                get
                {
                    return this.redirectionURLsField;
                }
                set
                {
                    this.redirectionURLsField = value;
                }
            }
            
            public sessionTypeEnum sessionType
            {
                get
                {
                    return this.sessionTypeField;
                }
                set
                {
                    this.sessionTypeField = value;
                }
            }
            
            public string encryptedSessionInput
            {
                get
                {
                    return this.encryptedSessionInputField;
                }
                set
                {
                    this.encryptedSessionInputField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("sessionInput", typeof(sessionInputType))]
            public sessionInputType sessionInput
            {
                get
                {
                    return this.sessionInputField;
                }
                set
                {
                    this.sessionInputField = value;
                }
            }
            
            public sessionDisplayThemeType theme
            {
                get
                {
                    return this.themeField;
                }
                set
                {
                    this.themeField = value;
                }
            }
            
            public fraudDescriptorType fraudDescriptor
            {
                get
                {
                    return this.fraudDescriptorField;
                }
                set
                {
                    this.fraudDescriptorField = value;
                }
            }
            
            public paymentScheduleDetailsType scheduleDetails
            {
                get
                {
                    return this.scheduleDetailsField;
                }
                set
                {
                    this.scheduleDetailsField = value;
                }
            }
            
            public postActionAccountDetailsType accountActionDetails
            {
                get
                {
                    return this.accountActionDetailsField;
                }
                set
                {
                    this.accountActionDetailsField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("sessionCharacteristics")]
            public descriptorType[] sessionCharacteristics
            {
                get
                {
                    return this.sessionCharacteristicsField;
                }
                set
                {
                    this.sessionCharacteristicsField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/request")]
        [System.Xml.Serialization.XmlRootAttribute("InvalidateSessionRequest", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class finalizeSessionRequestType : baseRequestType
        {
            
            private sessionFinalizeDetailsType sessionFinalizeDetailsField;
            
            public sessionFinalizeDetailsType sessionFinalizeDetails
            {
                get
                {
                    return this.sessionFinalizeDetailsField;
                }
                set
                {
                    this.sessionFinalizeDetailsField = value;
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession/response")]
        [System.Xml.Serialization.XmlRootAttribute("GetSessionByTokenResponse", Namespace="http://com.cytera.dpr/adaptivepayment", IsNullable=false)]
        public partial class getSessionByTokenResponseType : baseResponseType
        {
            
            private sessionInputType sessionInputField;
            
            private paymentSessionType sessionField;
            
            private redirectionType[] redirectionURLsField;
            
            private paymentConfirmationType[] paymentConfirmationsField;
            
            private fraudDescriptorType fraudDescriptorField;
            
            private paymentScheduleDetailsType scheduleDetailsField;
            
            private postActionAccountDetailsType postActionDetailsField;
            
            private descriptorType[] sessionCharacteristicsField;
            
            private descriptorType[] clientConfigurationField;
        }
    }
}
