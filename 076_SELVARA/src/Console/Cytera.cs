namespace SELVARA.Console
{
    using System.Xml.Serialization;

    public partial class Cytera
    {
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment/request")]
        [System.Xml.Serialization.XmlRootAttribute("PaymentRequest", Namespace = "http://com.cytera.dpr/adaptivepayment", IsNullable = false)]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(scheduleRecurringPaymentRequestType))]
        public class paymentRequestType : baseRequestType
        {

            private paymentRequestDetailsType requestDetailsField;

            /// <remarks/>
            public paymentRequestDetailsType requestDetails
            {
                get
                {
                    return this.requestDetailsField;
                }
                set
                {
                    this.requestDetailsField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment/request")]
        public class paymentRequestDetailsType
        {

            private paymentDataType paymentDataField;

            private descriptorType[] paymentCharacteristicsField;

            private fraudDescriptorType fraudDescriptorField;

            /// <remarks/>
            public paymentDataType paymentData
            {
                get
                {
                    return this.paymentDataField;
                }
                set
                {
                    this.paymentDataField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("paymentCharacteristics")]
            public descriptorType[] paymentCharacteristics
            {
                get
                {
                    return this.paymentCharacteristicsField;
                }
                set
                {
                    this.paymentCharacteristicsField = value;
                }
            }

            /// <remarks/>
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
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
        public class paymentDataType
        {

            private postActionAccountDetailsType postActionDetailsTypeField;

            private paymentsType paymentsField;

            private transactionType transactionDetailsField;

            private commandType[] commandsField;

            /// <remarks/>
            public postActionAccountDetailsType postActionDetailsType
            {
                get
                {
                    return this.postActionDetailsTypeField;
                }
                set
                {
                    this.postActionDetailsTypeField = value;
                }
            }

            /// <remarks/>
            public paymentsType payments
            {
                get
                {
                    return this.paymentsField;
                }
                set
                {
                    this.paymentsField = value;
                }
            }

            /// <remarks/>
            public transactionType transactionDetails
            {
                get
                {
                    return this.transactionDetailsField;
                }
                set
                {
                    this.transactionDetailsField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("commands")]
            public commandType[] commands
            {
                get
                {
                    return this.commandsField;
                }
                set
                {
                    this.commandsField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class postActionAccountDetailsType
        {

            private bool postPaymentInField;

            private bool postPaymentInFieldSpecified;

            private ActionTypeEnum cardOnFileActionField;

            private bool cardOnFileActionFieldSpecified;

            private accountDetailsType accountDetailsField;

            private descriptorType[] miscActionDetailsField;

            /// <remarks/>
            public bool postPaymentIn
            {
                get
                {
                    return this.postPaymentInField;
                }
                set
                {
                    this.postPaymentInField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool postPaymentInSpecified
            {
                get
                {
                    return this.postPaymentInFieldSpecified;
                }
                set
                {
                    this.postPaymentInFieldSpecified = value;
                }
            }

            /// <remarks/>
            public ActionTypeEnum cardOnFileAction
            {
                get
                {
                    return this.cardOnFileActionField;
                }
                set
                {
                    this.cardOnFileActionField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool cardOnFileActionSpecified
            {
                get
                {
                    return this.cardOnFileActionFieldSpecified;
                }
                set
                {
                    this.cardOnFileActionFieldSpecified = value;
                }
            }

            /// <remarks/>
            public accountDetailsType accountDetails
            {
                get
                {
                    return this.accountDetailsField;
                }
                set
                {
                    this.accountDetailsField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("miscActionDetails")]
            public descriptorType[] miscActionDetails
            {
                get
                {
                    return this.miscActionDetailsField;
                }
                set
                {
                    this.miscActionDetailsField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class accountDetailsType
        {

            private string idField;

            private string accountDomainNameField;

            private accountTypeEnum typeField;

            private accountHolderType[] accountHoldersField;

            private string bankingAcccountcenterField;

            private bool expressCheckOutInField;

            private bool expressCheckOutInFieldSpecified;

            private descriptorType[] accountPropertiesField;

            /// <remarks/>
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

            /// <remarks/>
            public string accountDomainName
            {
                get
                {
                    return this.accountDomainNameField;
                }
                set
                {
                    this.accountDomainNameField = value;
                }
            }

            /// <remarks/>
            public accountTypeEnum type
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

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("accountHolders")]
            public accountHolderType[] accountHolders
            {
                get
                {
                    return this.accountHoldersField;
                }
                set
                {
                    this.accountHoldersField = value;
                }
            }

            /// <remarks/>
            public string bankingAcccountcenter
            {
                get
                {
                    return this.bankingAcccountcenterField;
                }
                set
                {
                    this.bankingAcccountcenterField = value;
                }
            }

            /// <remarks/>
            public bool expressCheckOutIn
            {
                get
                {
                    return this.expressCheckOutInField;
                }
                set
                {
                    this.expressCheckOutInField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool expressCheckOutInSpecified
            {
                get
                {
                    return this.expressCheckOutInFieldSpecified;
                }
                set
                {
                    this.expressCheckOutInFieldSpecified = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("accountProperties")]
            public descriptorType[] accountProperties
            {
                get
                {
                    return this.accountPropertiesField;
                }
                set
                {
                    this.accountPropertiesField = value;
                }
            }
        }


        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(accountHolderType))]
        public class personProfileType
        {

            private nameInfoType nameField;

            private ageTypeEnum ageField;

            private bool ageFieldSpecified;

            private personIDType idField;

            private addressDetailsType[] addressesField;

            private phoneNumberType[] phoneNumberField;

            private string emailAddressField;

            private communicationPreferenceEnum communicationPreferenceField;

            private bool communicationPreferenceFieldSpecified;

            private descriptorType[] personAdditionalParamsField;

            private bool isPrimaryGuestField;

            private bool isPrimaryGuestFieldSpecified;

            /// <remarks/>
            public string communicationPreference;

            /// <remarks/>
            public nameInfoType name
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

            /// <remarks/>
            public ageTypeEnum age
            {
                get
                {
                    return this.ageField;
                }
                set
                {
                    this.ageField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool ageSpecified
            {
                get
                {
                    return this.ageFieldSpecified;
                }
                set
                {
                    this.ageFieldSpecified = value;
                }
            }

            /// <remarks/>
            public personIDType id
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

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("addresses")]
            public addressDetailsType[] addresses
            {
                get
                {
                    return this.addressesField;
                }
                set
                {
                    this.addressesField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("phoneNumber")]
            public phoneNumberType[] phoneNumber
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

            /// <remarks/>
            public string emailAddress
            {
                get
                {
                    return this.emailAddressField;
                }
                set
                {
                    this.emailAddressField = value;
                }
            }

            /// <remarks/>
            public void setCommunicationPreference(communicationPreferenceEnum communicationPreferenceValue)
            {
                this.communicationPreference = communicationPreferenceValue.ToString();
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool communicationPreferenceSpecified
            {
                get
                {
                    return this.communicationPreferenceFieldSpecified;
                }
                set
                {
                    this.communicationPreferenceFieldSpecified = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("personAdditionalParams")]
            public descriptorType[] personAdditionalParams
            {
                get
                {
                    return this.personAdditionalParamsField;
                }
                set
                {
                    this.personAdditionalParamsField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("isPrimaryGuest")]
            public bool isPrimaryGuest
            {
                get
                {
                    return this.isPrimaryGuestField;
                }
                set
                {
                    this.isPrimaryGuestField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool isPrimaryGuestSpecified
            {
                get
                {
                    return this.isPrimaryGuestFieldSpecified;
                }
                set
                {
                    this.isPrimaryGuestFieldSpecified = value;
                }
            }
        }


        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class accountHolderType : personProfileType
        {

            private bool primaryAccountHolderField;

            private bool primaryAccountHolderFieldSpecified;

            private System.DateTime includedOnField;

            private bool includedOnFieldSpecified;

            private System.DateTime includedTillField;

            private bool includedTillFieldSpecified;

            /// <remarks/>
            public bool primaryAccountHolder
            {
                get
                {
                    return this.primaryAccountHolderField;
                }
                set
                {
                    this.primaryAccountHolderField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool primaryAccountHolderSpecified
            {
                get
                {
                    return this.primaryAccountHolderFieldSpecified;
                }
                set
                {
                    this.primaryAccountHolderFieldSpecified = value;
                }
            }

            /// <remarks/>
            public System.DateTime includedOn
            {
                get
                {
                    return this.includedOnField;
                }
                set
                {
                    this.includedOnField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool includedOnSpecified
            {
                get
                {
                    return this.includedOnFieldSpecified;
                }
                set
                {
                    this.includedOnFieldSpecified = value;
                }
            }

            /// <remarks/>
            public System.DateTime includedTill
            {
                get
                {
                    return this.includedTillField;
                }
                set
                {
                    this.includedTillField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool includedTillSpecified
            {
                get
                {
                    return this.includedTillFieldSpecified;
                }
                set
                {
                    this.includedTillFieldSpecified = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class nameInfoType
        {

            private salutationTypeEnum salutationField;

            private bool salutationFieldSpecified;

            private string firstNameField;

            private string middleInitialField;

            private string lastNameField;

            private string suffixField;

            private string prefixField;

            /// <remarks/>
            public salutationTypeEnum salutation
            {
                get
                {
                    return this.salutationField;
                }
                set
                {
                    this.salutationField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool salutationSpecified
            {
                get
                {
                    return this.salutationFieldSpecified;
                }
                set
                {
                    this.salutationFieldSpecified = value;
                }
            }

            /// <remarks/>
            public string firstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }

            /// <remarks/>
            public string middleInitial
            {
                get
                {
                    return this.middleInitialField;
                }
                set
                {
                    this.middleInitialField = value;
                }
            }

            /// <remarks/>
            public string lastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }

            /// <remarks/>
            public string suffix
            {
                get
                {
                    return this.suffixField;
                }
                set
                {
                    this.suffixField = value;
                }
            }

            /// <remarks/>
            public string prefix
            {
                get
                {
                    return this.prefixField;
                }
                set
                {
                    this.prefixField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/settlement/response")]
        public class settlementResultType
        {

            private statusType statusField;

            private paymentConfirmationType settlementConfirmationField;

            private long settlementIdField;

            /// <remarks/>
            public statusType status
            {
                get
                {
                    return this.statusField;
                }
                set
                {
                    this.statusField = value;
                }
            }

            /// <remarks/>
            public paymentConfirmationType settlementConfirmation
            {
                get
                {
                    return this.settlementConfirmationField;
                }
                set
                {
                    this.settlementConfirmationField = value;
                }
            }

            /// <remarks/>
            public long settlementId
            {
                get
                {
                    return this.settlementIdField;
                }
                set
                {
                    this.settlementIdField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common/response")]
        public class statusType
        {

            private string statusCodeField;

            private StatusMessageEnum statusMessageField;

            private bool statusMessageFieldSpecified;

            private descriptorType[] errorsField;

            private string executionPathField;

            /// <remarks/>
            public string statusCode
            {
                get
                {
                    return this.statusCodeField;
                }
                set
                {
                    this.statusCodeField = value;
                }
            }

            /// <remarks/>
            public StatusMessageEnum statusMessage
            {
                get
                {
                    return this.statusMessageField;
                }
                set
                {
                    this.statusMessageField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool statusMessageSpecified
            {
                get
                {
                    return this.statusMessageFieldSpecified;
                }
                set
                {
                    this.statusMessageFieldSpecified = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("errors")]
            public descriptorType[] errors
            {
                get
                {
                    return this.errorsField;
                }
                set
                {
                    this.errorsField = value;
                }
            }

            /// <remarks/>
            public string executionPath
            {
                get
                {
                    return this.executionPathField;
                }
                set
                {
                    this.executionPathField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(paramDetailsType))]
        public class descriptorType
        {

            private string nameField;

            private string valueField;

            /// <remarks/>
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

            /// <remarks/>
            public string value
            {
                get
                {
                    return this.valueField;
                }
                set
                {
                    this.valueField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/configmgmt")]
        public class paramDetailsType : descriptorType
        {

            private descriptorType[] otherParameterDetailsField;

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("otherParameterDetails")]
            public descriptorType[] otherParameterDetails
            {
                get
                {
                    return this.otherParameterDetailsField;
                }
                set
                {
                    this.otherParameterDetailsField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class paymentConfirmationType
        {

            private processorConfirmationType[] processorConfirmationField;

            private string issuerAuthCodeField;

            private string issuerAuthTimeField;

            private bool issuerAuthTimeFieldSpecified;

            private approvalDetailsType approvalDetailsField;

            private amountType amountField;

            private amountType reqAmountField;

            private string issuerRawResponseField;

            private string issuerErrorCodeField;

            private commandType[] issuerCommandsField;

            private paymentMethodDisplayType paymentMethodDisplayField;

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("processorConfirmation")]
            public processorConfirmationType[] processorConfirmation
            {
                get
                {
                    return this.processorConfirmationField;
                }
                set
                {
                    this.processorConfirmationField = value;
                }
            }

            /// <remarks/>
            public string issuerAuthCode
            {
                get
                {
                    return this.issuerAuthCodeField;
                }
                set
                {
                    this.issuerAuthCodeField = value;
                }
            }

            /// <remarks/>
            public string issuerAuthTime
            {
                get
                {
                    return this.issuerAuthTimeField;
                }
                set
                {
                    this.issuerAuthTimeField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool issuerAuthTimeSpecified
            {
                get
                {
                    return this.issuerAuthTimeFieldSpecified;
                }
                set
                {
                    this.issuerAuthTimeFieldSpecified = value;
                }
            }

            /// <remarks/>
            public approvalDetailsType approvalDetails
            {
                get
                {
                    return this.approvalDetailsField;
                }
                set
                {
                    this.approvalDetailsField = value;
                }
            }

            /// <remarks/>
            public amountType amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            /// <remarks/>
            public amountType reqAmount
            {
                get
                {
                    return this.reqAmountField;
                }
                set
                {
                    this.reqAmountField = value;
                }
            }

            /// <remarks/>
            public string issuerRawResponse
            {
                get
                {
                    return this.issuerRawResponseField;
                }
                set
                {
                    this.issuerRawResponseField = value;
                }
            }

            /// <remarks/>
            public string issuerErrorCode
            {
                get
                {
                    return this.issuerErrorCodeField;
                }
                set
                {
                    this.issuerErrorCodeField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute("command", IsNullable = false)]
            public commandType[] issuerCommands
            {
                get
                {
                    return this.issuerCommandsField;
                }
                set
                {
                    this.issuerCommandsField = value;
                }
            }

            /// <remarks/>
            public paymentMethodDisplayType paymentMethodDisplay
            {
                get
                {
                    return this.paymentMethodDisplayField;
                }
                set
                {
                    this.paymentMethodDisplayField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class processorConfirmationType
        {

            private string confirmationCodeField;

            private string processorNameField;

            private string confirmationTimeField;

            private bool confirmationTimeFieldSpecified;

            private string processorTransactionTypeField;

            private string processorTransactionIDField;

            private descriptorType[] futureRetrievalKeysField;

            private descriptorType[] processorParametersField;

            /// <remarks/>
            public string confirmationCode
            {
                get
                {
                    return this.confirmationCodeField;
                }
                set
                {
                    this.confirmationCodeField = value;
                }
            }

            /// <remarks/>
            public string processorName
            {
                get
                {
                    return this.processorNameField;
                }
                set
                {
                    this.processorNameField = value;
                }
            }

            /// <remarks/>
            public string confirmationTime
            {
                get
                {
                    return this.confirmationTimeField;
                }
                set
                {
                    this.confirmationTimeField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool confirmationTimeSpecified
            {
                get
                {
                    return this.confirmationTimeFieldSpecified;
                }
                set
                {
                    this.confirmationTimeFieldSpecified = value;
                }
            }

            /// <remarks/>
            public string processorTransactionType
            {
                get
                {
                    return this.processorTransactionTypeField;
                }
                set
                {
                    this.processorTransactionTypeField = value;
                }
            }

            /// <remarks/>
            public string processorTransactionID
            {
                get
                {
                    return this.processorTransactionIDField;
                }
                set
                {
                    this.processorTransactionIDField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("futureRetrievalKeys")]
            public descriptorType[] futureRetrievalKeys
            {
                get
                {
                    return this.futureRetrievalKeysField;
                }
                set
                {
                    this.futureRetrievalKeysField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("processorParameters")]
            public descriptorType[] processorParameters
            {
                get
                {
                    return this.processorParametersField;
                }
                set
                {
                    this.processorParametersField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class approvalDetailsType
        {

            private string cardClassField;

            private string remainingBalanceField;

            private bool remainingBalanceFieldSpecified;

            private string cvvMatchIndicatorField;

            private string cvvResponseCodeField;

            private string msiResponseCodeField;

            private string expirationDateField;

            private string addlTextField;

            private string avsResponseCodeField;

            private string amexPrePaidAcctNBRField;

            private string visaAuthSourceCodeField;

            private string creditCardSysTraceAuditNumField;

            private descriptorType[] approvalCharacteristicsField;

            private string statusCodeField;

            private string cardBrandTidField;

            private string gcBonusAmountField;

            private string gcFbrSaleCountField;

            /// <remarks/>
            public string cardClass
            {
                get
                {
                    return this.cardClassField;
                }
                set
                {
                    this.cardClassField = value;
                }
            }

            /// <remarks/>
            public string remainingBalance
            {
                get
                {
                    return this.remainingBalanceField;
                }
                set
                {
                    this.remainingBalanceField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool remainingBalanceSpecified
            {
                get
                {
                    return this.remainingBalanceFieldSpecified;
                }
                set
                {
                    this.remainingBalanceFieldSpecified = value;
                }
            }

            /// <remarks/>
            public string cvvMatchIndicator
            {
                get
                {
                    return this.cvvMatchIndicatorField;
                }
                set
                {
                    this.cvvMatchIndicatorField = value;
                }
            }

            /// <remarks/>
            public string cvvResponseCode
            {
                get
                {
                    return this.cvvResponseCodeField;
                }
                set
                {
                    this.cvvResponseCodeField = value;
                }
            }

            /// <remarks/>
            public string msiResponseCode
            {
                get
                {
                    return this.msiResponseCodeField;
                }
                set
                {
                    this.msiResponseCodeField = value;
                }
            }

            /// <remarks/>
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

            /// <remarks/>
            public string addlText
            {
                get
                {
                    return this.addlTextField;
                }
                set
                {
                    this.addlTextField = value;
                }
            }

            /// <remarks/>
            public string avsResponseCode
            {
                get
                {
                    return this.avsResponseCodeField;
                }
                set
                {
                    this.avsResponseCodeField = value;
                }
            }

            /// <remarks/>
            public string amexPrePaidAcctNBR
            {
                get
                {
                    return this.amexPrePaidAcctNBRField;
                }
                set
                {
                    this.amexPrePaidAcctNBRField = value;
                }
            }

            /// <remarks/>
            public string visaAuthSourceCode
            {
                get
                {
                    return this.visaAuthSourceCodeField;
                }
                set
                {
                    this.visaAuthSourceCodeField = value;
                }
            }

            /// <remarks/>
            public string creditCardSysTraceAuditNum
            {
                get
                {
                    return this.creditCardSysTraceAuditNumField;
                }
                set
                {
                    this.creditCardSysTraceAuditNumField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("approvalCharacteristics")]
            public descriptorType[] approvalCharacteristics
            {
                get
                {
                    return this.approvalCharacteristicsField;
                }
                set
                {
                    this.approvalCharacteristicsField = value;
                }
            }

            /// <remarks/>
            public string statusCode
            {
                get
                {
                    return this.statusCodeField;
                }
                set
                {
                    this.statusCodeField = value;
                }
            }

            /// <remarks/>
            public string cardBrandTid
            {
                get
                {
                    return this.cardBrandTidField;
                }
                set
                {
                    this.cardBrandTidField = value;
                }
            }

            /// <remarks/>
            public string gcBonusAmount
            {
                get
                {
                    return this.gcBonusAmountField;
                }
                set
                {
                    this.gcBonusAmountField = value;
                }
            }

            /// <remarks/>
            public string gcFbrSaleCount
            {
                get
                {
                    return this.gcFbrSaleCountField;
                }
                set
                {
                    this.gcFbrSaleCountField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class amountType
        {

            private decimal amountField;

            private string currencyCodeField;

            /// <remarks/>
            public decimal amount
            {
                get
                {
                    return this.amountField;
                }
                set
                {
                    this.amountField = value;
                }
            }

            /// <remarks/>
            public string currencyCode
            {
                get
                {
                    return this.currencyCodeField;
                }
                set
                {
                    this.currencyCodeField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class commandType
        {

            private string commandContentField;

            private int commandSequenceField;

            private bool commandSequenceFieldSpecified;

            private string commandType1Field;

            private string commandPriorityField;

            /// <remarks/>
            public string commandContent
            {
                get
                {
                    return this.commandContentField;
                }
                set
                {
                    this.commandContentField = value;
                }
            }

            /// <remarks/>
            public int commandSequence
            {
                get
                {
                    return this.commandSequenceField;
                }
                set
                {
                    this.commandSequenceField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool commandSequenceSpecified
            {
                get
                {
                    return this.commandSequenceFieldSpecified;
                }
                set
                {
                    this.commandSequenceFieldSpecified = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("commandType")]
            public string commandType1
            {
                get
                {
                    return this.commandType1Field;
                }
                set
                {
                    this.commandType1Field = value;
                }
            }

            /// <remarks/>
            public string commandPriority
            {
                get
                {
                    return this.commandPriorityField;
                }
                set
                {
                    this.commandPriorityField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public class paymentMethodDisplayType
        {

            private cardDisplayType cardDisplayField;

            private checkDisplayType checkDisplayField;

            private voucherDisplayType voucherDisplayField;

            private kttwDisplayType kttwDisplayField;

            private mediaDisplayType mediaDisplayField;

            private otherDisplayType otherTenderDisplayField;

            /// <remarks/>
            public cardDisplayType cardDisplay
            {
                get
                {
                    return this.cardDisplayField;
                }
                set
                {
                    this.cardDisplayField = value;
                }
            }

            /// <remarks/>
            public checkDisplayType checkDisplay
            {
                get
                {
                    return this.checkDisplayField;
                }
                set
                {
                    this.checkDisplayField = value;
                }
            }

            /// <remarks/>
            public voucherDisplayType voucherDisplay
            {
                get
                {
                    return this.voucherDisplayField;
                }
                set
                {
                    this.voucherDisplayField = value;
                }
            }

            /// <remarks/>
            public kttwDisplayType kttwDisplay
            {
                get
                {
                    return this.kttwDisplayField;
                }
                set
                {
                    this.kttwDisplayField = value;
                }
            }

            /// <remarks/>
            public mediaDisplayType mediaDisplay
            {
                get
                {
                    return this.mediaDisplayField;
                }
                set
                {
                    this.mediaDisplayField = value;
                }
            }

            /// <remarks/>
            public otherDisplayType otherTenderDisplay
            {
                get
                {
                    return this.otherTenderDisplayField;
                }
                set
                {
                    this.otherTenderDisplayField = value;
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
        public partial class cardDisplayType
        {

            private tokenType cardTokenField;

            private numberDisplayType displayNumberField;

            private cardTypeEnum cardTypeField;

            private string cardProductNameField;

            private string expirationDateField;

            private addressDetailsType billingAddressField;

            private string emailAddressField;

            private communicationPreferenceEnum communicationPreferenceField;

            private bool communicationPreferenceFieldSpecified;

            private string embossedNameField;

            private string firstNameField;

            private string lastNameField;

            /// <remarks/>
            public string issuerName;

            /// <remarks/>
            public tokenType cardToken
            {
                get
                {
                    return this.cardTokenField;
                }
                set
                {
                    this.cardTokenField = value;
                }
            }

            /// <remarks/>
            public numberDisplayType displayNumber
            {
                get
                {
                    return this.displayNumberField;
                }
                set
                {
                    this.displayNumberField = value;
                }
            }

            /// <remarks/>
            public cardTypeEnum cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }

            /// <remarks/>
            public string cardProductName
            {
                get
                {
                    return this.cardProductNameField;
                }
                set
                {
                    this.cardProductNameField = value;
                }
            }

            /// <remarks/>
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

            /// <remarks/>
            public addressDetailsType billingAddress
            {
                get
                {
                    return this.billingAddressField;
                }
                set
                {
                    this.billingAddressField = value;
                }
            }

            /// <remarks/>
            public string emailAddress
            {
                get
                {
                    return this.emailAddressField;
                }
                set
                {
                    this.emailAddressField = value;
                }
            }

            /// <remarks/>
            public communicationPreferenceEnum communicationPreference
            {
                get
                {
                    return this.communicationPreferenceField;
                }
                set
                {
                    this.communicationPreferenceField = value;
                }
            }
        }
    }
}
