using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Xml.Serialization;
using SELVARA.Console;

namespace SELVARA.Collection
{
    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class XMLAJBFipayResponse
    {
        private string ixCmdField;

        private string ixDebitInterfaceIdentificationField;

        private string ixCreditInterfaceIdentificationField;

        private string ixActionCodeField;

        private string ixTimeOutField;

        private string ixDebitCreditField;

        private string ixTermidField;

        private string ixStoreNumberField;

        private string ixTerminalNumberField;

        private string ixTranTypeField;

        private string ixForceOnlineField;

        private string ixCardTypeField;

        private string ixAccountField;

        private string ixExpDateField;

        private string ixSwipeField;

        private string ixAmountField;

        private string ixInvoiceField;

        private string ixTranLanguageField;

        private string ixForceAuthCodeField;

        private string ixOrgAmountField;

        private string ixOptionsField;

        private string ixBankUserDataField;

        private string ixPinPadIDField;

        private string ixOperatorField;

        private string ixIssueNumberField;

        private string ixMgrOverrideIDField;

        private string ixChequeTypeField;

        private string ixChequeProvinceField;

        private string ixChequeDriverLicField;

        private string ixChequeDateofBirthField;

        private string ixMailOrderAVSDataField;

        private string ixStoreAddressField;

        private string ixStoreAddress1Field;

        private string ixPosEchoFieldField;

        private string ixStoreAddress3Field;

        private string ixSpdhCodeField;

        private string ixAuthCodeField;

        private string ixReceiptDisplayField;

        private string ixCrMerchantField;

        private string ixDbMerchantField;

        private string ixDefaultTimeoutField;

        private string ixDraftCaptureField;

        private string ixRetCodeField;

        private string ixPS2000Field;

        private string ixRefNumberField;

        private string ixSeqNumberField;

        private string ixBatchNumberField;

        private string ixPostingDateField;

        private string ixLanguageField;

        private string ixDateField;

        private string ixTimeField;

        private string ixDepositDataField;

        private string ixIsoRespField;

        private string ixBankNodeIDField;

        private string ixAuthResponseTimeField;

        private string ixProductInfoField;

        private string ixDebitComLinkField;

        private string ixDebitComBaudRateField;

        private string ixDebitAccountField;

        private string ixPinPadDisplayField;

        private string ixAdditionalMesgField;

        private string ixPhoneField;

        private string ixResponseTimeMilliSecondsField;

        private string ixResponseDateTimeMilliField;

        private string ixHostApplicationField;

        private string ixSSTInquiryField;

        private string ixChequeDetailsField;

        private string ixChequeDataTypeField;

        private string ixChequeDataElemField;

        private string ixDatapacAddressField;

        private string ixPrimeCreditTermidField;

        private string ixPrimeDebitTermidField;

        private string ixSecCreditTermidField;

        private string ixSecDebitTermidField;

        private string ixBankDepositDataField;

        private string ixMaxTryField;

        private string ixCurrentTryField;

        private string ixConnectedField;

        private string ixMatchTranField;

        private string ixNeedsReversalField;

        private string ixACKMessageField;

        private string ixPrnFileField;

        private string ixIsVoidedField;

        private string ixIsVoidField;

        private string ixPinBlockField;

        private string ixMACFieldField;

        private string ixTranTypeDecField;

        private string ixDispTranTypeField;

        private string ixIsSAFableField;

        private string ixDefCreditSupervisorIDField;

        private string ixDefDebitSupervisorIDField;

        private string ixDefCreditSupervisorPwdField;

        private string ixDefDebitSupervisorPwdField;

        private string ixSuperPinBlockField;

        private string ixClerkNumberField;

        private string ixFunctionCodeField;

        private string ixDocNumberField;

        private string ixAuthFlagField;

        private string ixTenderCodeField;

        private string ixTenderTypeField;

        private string ixAdjustmentTypeField;

        private string ixLineItemsField;

        private string ixClerkField;

        private string ixEmployeeField;

        private string ixFeesField;

        private string ixTotalField;

        private string ixExtAmtField;

        private string ixQuantityField;

        private string ixTaxCertNumberField;

        private string ixTaxAmountField;

        private string ixSalesPersonNoField;

        private string ixDepartmentField;

        private string ixSkuField;

        private string ixClearMkdnAmtField;

        private string ixPromoMkdnAmtField;

        private string ixEmplDiscountField;

        private string ixMiscTypeField;

        private string ixIrecordField;

        private string ixSpare01Field;

        private string ixSpare02Field;

        private string ixSpare03Field;

        private string ixSpare04Field;

        private string ixSpare05Field;

        private string ixSpare06Field;

        private string ixSpare07Field;

        private string ixSpare08Field;

        private string ixSpare09Field;

        private string ixReceiptDisplayExField;

        private string ixSpare11Field;

        private string ixSpare12Field;

        private string ixSpare13Field;

        private string ixSpare14Field;

        private string ixSpare15Field;

        private string ixSpare16Field;

        private string ixSpare17Field;

        private string ixSpare18Field;

        private string ixSpare19Field;

        private string ixSpare20Field;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxCmd
        {
            get
            {
                return ixCmdField;
            }
            set
            {
                ixCmdField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDebitInterfaceIdentification
        {
            get
            {
                return ixDebitInterfaceIdentificationField;
            }
            set
            {
                ixDebitInterfaceIdentificationField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxCreditInterfaceIdentification
        {
            get
            {
                return ixCreditInterfaceIdentificationField;
            }
            set
            {
                ixCreditInterfaceIdentificationField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxActionCode
        {
            get
            {
                return ixActionCodeField;
            }
            set
            {
                ixActionCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTimeOut
        {
            get
            {
                return ixTimeOutField;
            }
            set
            {
                ixTimeOutField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDebitCredit
        {
            get
            {
                return ixDebitCreditField;
            }
            set
            {
                ixDebitCreditField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTermid
        {
            get
            {
                return ixTermidField;
            }
            set
            {
                ixTermidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxStoreNumber
        {
            get
            {
                return ixStoreNumberField;
            }
            set
            {
                ixStoreNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTerminalNumber
        {
            get
            {
                return ixTerminalNumberField;
            }
            set
            {
                ixTerminalNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTranType
        {
            get
            {
                return ixTranTypeField;
            }
            set
            {
                ixTranTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxForceOnline
        {
            get
            {
                return ixForceOnlineField;
            }
            set
            {
                ixForceOnlineField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxCardType
        {
            get
            {
                return ixCardTypeField;
            }
            set
            {
                ixCardTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAccount
        {
            get
            {
                return ixAccountField;
            }
            set
            {
                ixAccountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxExpDate
        {
            get
            {
                return ixExpDateField;
            }
            set
            {
                ixExpDateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSwipe
        {
            get
            {
                return ixSwipeField;
            }
            set
            {
                ixSwipeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAmount
        {
            get
            {
                return ixAmountField;
            }
            set
            {
                ixAmountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxInvoice
        {
            get
            {
                return ixInvoiceField;
            }
            set
            {
                ixInvoiceField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTranLanguage
        {
            get
            {
                return ixTranLanguageField;
            }
            set
            {
                ixTranLanguageField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxForceAuthCode
        {
            get
            {
                return ixForceAuthCodeField;
            }
            set
            {
                ixForceAuthCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxOrgAmount
        {
            get
            {
                return ixOrgAmountField;
            }
            set
            {
                ixOrgAmountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxOptions
        {
            get
            {
                return ixOptionsField;
            }
            set
            {
                ixOptionsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxBankUserData
        {
            get
            {
                return ixBankUserDataField;
            }
            set
            {
                ixBankUserDataField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPinPadID
        {
            get
            {
                return ixPinPadIDField;
            }
            set
            {
                ixPinPadIDField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxOperator
        {
            get
            {
                return ixOperatorField;
            }
            set
            {
                ixOperatorField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIssueNumber
        {
            get
            {
                return ixIssueNumberField;
            }
            set
            {
                ixIssueNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMgrOverrideID
        {
            get
            {
                return ixMgrOverrideIDField;
            }
            set
            {
                ixMgrOverrideIDField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeType
        {
            get
            {
                return ixChequeTypeField;
            }
            set
            {
                ixChequeTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeProvince
        {
            get
            {
                return ixChequeProvinceField;
            }
            set
            {
                ixChequeProvinceField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeDriverLic
        {
            get
            {
                return ixChequeDriverLicField;
            }
            set
            {
                ixChequeDriverLicField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeDateofBirth
        {
            get
            {
                return ixChequeDateofBirthField;
            }
            set
            {
                ixChequeDateofBirthField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMailOrderAVSData
        {
            get
            {
                return ixMailOrderAVSDataField;
            }
            set
            {
                ixMailOrderAVSDataField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxStoreAddress
        {
            get
            {
                return ixStoreAddressField;
            }
            set
            {
                ixStoreAddressField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxStoreAddress1
        {
            get
            {
                return ixStoreAddress1Field;
            }
            set
            {
                ixStoreAddress1Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPosEchoField
        {
            get
            {
                return ixPosEchoFieldField;
            }
            set
            {
                ixPosEchoFieldField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxStoreAddress3
        {
            get
            {
                return ixStoreAddress3Field;
            }
            set
            {
                ixStoreAddress3Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpdhCode
        {
            get
            {
                return ixSpdhCodeField;
            }
            set
            {
                ixSpdhCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAuthCode
        {
            get
            {
                return ixAuthCodeField;
            }
            set
            {
                ixAuthCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxReceiptDisplay
        {
            get
            {
                return ixReceiptDisplayField;
            }
            set
            {
                ixReceiptDisplayField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxCrMerchant
        {
            get
            {
                return ixCrMerchantField;
            }
            set
            {
                ixCrMerchantField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDbMerchant
        {
            get
            {
                return ixDbMerchantField;
            }
            set
            {
                ixDbMerchantField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDefaultTimeout
        {
            get
            {
                return ixDefaultTimeoutField;
            }
            set
            {
                ixDefaultTimeoutField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDraftCapture
        {
            get
            {
                return ixDraftCaptureField;
            }
            set
            {
                ixDraftCaptureField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxRetCode
        {
            get
            {
                return ixRetCodeField;
            }
            set
            {
                ixRetCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPS2000
        {
            get
            {
                return ixPS2000Field;
            }
            set
            {
                ixPS2000Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxRefNumber
        {
            get
            {
                return ixRefNumberField;
            }
            set
            {
                ixRefNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSeqNumber
        {
            get
            {
                return ixSeqNumberField;
            }
            set
            {
                ixSeqNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxBatchNumber
        {
            get
            {
                return ixBatchNumberField;
            }
            set
            {
                ixBatchNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPostingDate
        {
            get
            {
                return ixPostingDateField;
            }
            set
            {
                ixPostingDateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxLanguage
        {
            get
            {
                return ixLanguageField;
            }
            set
            {
                ixLanguageField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDate
        {
            get
            {
                return ixDateField;
            }
            set
            {
                ixDateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTime
        {
            get
            {
                return ixTimeField;
            }
            set
            {
                ixTimeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDepositData
        {
            get
            {
                return ixDepositDataField;
            }
            set
            {
                ixDepositDataField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIsoResp
        {
            get
            {
                return ixIsoRespField;
            }
            set
            {
                ixIsoRespField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxBankNodeID
        {
            get
            {
                return ixBankNodeIDField;
            }
            set
            {
                ixBankNodeIDField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAuthResponseTime
        {
            get
            {
                return ixAuthResponseTimeField;
            }
            set
            {
                ixAuthResponseTimeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxProductInfo
        {
            get
            {
                return ixProductInfoField;
            }
            set
            {
                ixProductInfoField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDebitComLink
        {
            get
            {
                return ixDebitComLinkField;
            }
            set
            {
                ixDebitComLinkField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDebitComBaudRate
        {
            get
            {
                return ixDebitComBaudRateField;
            }
            set
            {
                ixDebitComBaudRateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDebitAccount
        {
            get
            {
                return ixDebitAccountField;
            }
            set
            {
                ixDebitAccountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPinPadDisplay
        {
            get
            {
                return ixPinPadDisplayField;
            }
            set
            {
                ixPinPadDisplayField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAdditionalMesg
        {
            get
            {
                return ixAdditionalMesgField;
            }
            set
            {
                ixAdditionalMesgField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPhone
        {
            get
            {
                return ixPhoneField;
            }
            set
            {
                ixPhoneField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxResponseTimeMilliSeconds
        {
            get
            {
                return ixResponseTimeMilliSecondsField;
            }
            set
            {
                ixResponseTimeMilliSecondsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxResponseDateTimeMilli
        {
            get
            {
                return ixResponseDateTimeMilliField;
            }
            set
            {
                ixResponseDateTimeMilliField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxHostApplication
        {
            get
            {
                return ixHostApplicationField;
            }
            set
            {
                ixHostApplicationField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSSTInquiry
        {
            get
            {
                return ixSSTInquiryField;
            }
            set
            {
                ixSSTInquiryField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeDetails
        {
            get
            {
                return ixChequeDetailsField;
            }
            set
            {
                ixChequeDetailsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeDataType
        {
            get
            {
                return ixChequeDataTypeField;
            }
            set
            {
                ixChequeDataTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxChequeDataElem
        {
            get
            {
                return ixChequeDataElemField;
            }
            set
            {
                ixChequeDataElemField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDatapacAddress
        {
            get
            {
                return ixDatapacAddressField;
            }
            set
            {
                ixDatapacAddressField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPrimeCreditTermid
        {
            get
            {
                return ixPrimeCreditTermidField;
            }
            set
            {
                ixPrimeCreditTermidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPrimeDebitTermid
        {
            get
            {
                return ixPrimeDebitTermidField;
            }
            set
            {
                ixPrimeDebitTermidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSecCreditTermid
        {
            get
            {
                return ixSecCreditTermidField;
            }
            set
            {
                ixSecCreditTermidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSecDebitTermid
        {
            get
            {
                return ixSecDebitTermidField;
            }
            set
            {
                ixSecDebitTermidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxBankDepositData
        {
            get
            {
                return ixBankDepositDataField;
            }
            set
            {
                ixBankDepositDataField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMaxTry
        {
            get
            {
                return ixMaxTryField;
            }
            set
            {
                ixMaxTryField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxCurrentTry
        {
            get
            {
                return ixCurrentTryField;
            }
            set
            {
                ixCurrentTryField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxConnected
        {
            get
            {
                return ixConnectedField;
            }
            set
            {
                ixConnectedField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMatchTran
        {
            get
            {
                return ixMatchTranField;
            }
            set
            {
                ixMatchTranField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxNeedsReversal
        {
            get
            {
                return ixNeedsReversalField;
            }
            set
            {
                ixNeedsReversalField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxACKMessage
        {
            get
            {
                return ixACKMessageField;
            }
            set
            {
                ixACKMessageField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPrnFile
        {
            get
            {
                return ixPrnFileField;
            }
            set
            {
                ixPrnFileField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIsVoided
        {
            get
            {
                return ixIsVoidedField;
            }
            set
            {
                ixIsVoidedField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIsVoid
        {
            get
            {
                return ixIsVoidField;
            }
            set
            {
                ixIsVoidField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPinBlock
        {
            get
            {
                return ixPinBlockField;
            }
            set
            {
                ixPinBlockField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMACField
        {
            get
            {
                return ixMACFieldField;
            }
            set
            {
                ixMACFieldField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTranTypeDec
        {
            get
            {
                return ixTranTypeDecField;
            }
            set
            {
                ixTranTypeDecField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDispTranType
        {
            get
            {
                return ixDispTranTypeField;
            }
            set
            {
                ixDispTranTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIsSAFable
        {
            get
            {
                return ixIsSAFableField;
            }
            set
            {
                ixIsSAFableField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDefCreditSupervisorID
        {
            get
            {
                return ixDefCreditSupervisorIDField;
            }
            set
            {
                ixDefCreditSupervisorIDField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDefDebitSupervisorID
        {
            get
            {
                return ixDefDebitSupervisorIDField;
            }
            set
            {
                ixDefDebitSupervisorIDField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDefCreditSupervisorPwd
        {
            get
            {
                return ixDefCreditSupervisorPwdField;
            }
            set
            {
                ixDefCreditSupervisorPwdField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDefDebitSupervisorPwd
        {
            get
            {
                return ixDefDebitSupervisorPwdField;
            }
            set
            {
                ixDefDebitSupervisorPwdField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSuperPinBlock
        {
            get
            {
                return ixSuperPinBlockField;
            }
            set
            {
                ixSuperPinBlockField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxClerkNumber
        {
            get
            {
                return ixClerkNumberField;
            }
            set
            {
                ixClerkNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxFunctionCode
        {
            get
            {
                return ixFunctionCodeField;
            }
            set
            {
                ixFunctionCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDocNumber
        {
            get
            {
                return ixDocNumberField;
            }
            set
            {
                ixDocNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAuthFlag
        {
            get
            {
                return ixAuthFlagField;
            }
            set
            {
                ixAuthFlagField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTenderCode
        {
            get
            {
                return ixTenderCodeField;
            }
            set
            {
                ixTenderCodeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTenderType
        {
            get
            {
                return ixTenderTypeField;
            }
            set
            {
                ixTenderTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxAdjustmentType
        {
            get
            {
                return ixAdjustmentTypeField;
            }
            set
            {
                ixAdjustmentTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxLineItems
        {
            get
            {
                return ixLineItemsField;
            }
            set
            {
                ixLineItemsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxClerk
        {
            get
            {
                return ixClerkField;
            }
            set
            {
                ixClerkField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxEmployee
        {
            get
            {
                return ixEmployeeField;
            }
            set
            {
                ixEmployeeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxFees
        {
            get
            {
                return ixFeesField;
            }
            set
            {
                ixFeesField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTotal
        {
            get
            {
                return ixTotalField;
            }
            set
            {
                ixTotalField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxExtAmt
        {
            get
            {
                return ixExtAmtField;
            }
            set
            {
                ixExtAmtField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxQuantity
        {
            get
            {
                return ixQuantityField;
            }
            set
            {
                ixQuantityField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTaxCertNumber
        {
            get
            {
                return ixTaxCertNumberField;
            }
            set
            {
                ixTaxCertNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxTaxAmount
        {
            get
            {
                return ixTaxAmountField;
            }
            set
            {
                ixTaxAmountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSalesPersonNo
        {
            get
            {
                return ixSalesPersonNoField;
            }
            set
            {
                ixSalesPersonNoField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxDepartment
        {
            get
            {
                return ixDepartmentField;
            }
            set
            {
                ixDepartmentField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSku
        {
            get
            {
                return ixSkuField;
            }
            set
            {
                ixSkuField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxClearMkdnAmt
        {
            get
            {
                return ixClearMkdnAmtField;
            }
            set
            {
                ixClearMkdnAmtField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxPromoMkdnAmt
        {
            get
            {
                return ixPromoMkdnAmtField;
            }
            set
            {
                ixPromoMkdnAmtField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxEmplDiscount
        {
            get
            {
                return ixEmplDiscountField;
            }
            set
            {
                ixEmplDiscountField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxMiscType
        {
            get
            {
                return ixMiscTypeField;
            }
            set
            {
                ixMiscTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxIrecord
        {
            get
            {
                return ixIrecordField;
            }
            set
            {
                ixIrecordField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare01
        {
            get
            {
                return ixSpare01Field;
            }
            set
            {
                ixSpare01Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare02
        {
            get
            {
                return ixSpare02Field;
            }
            set
            {
                ixSpare02Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare03
        {
            get
            {
                return ixSpare03Field;
            }
            set
            {
                ixSpare03Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare04
        {
            get
            {
                return ixSpare04Field;
            }
            set
            {
                ixSpare04Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare05
        {
            get
            {
                return ixSpare05Field;
            }
            set
            {
                ixSpare05Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare06
        {
            get
            {
                return ixSpare06Field;
            }
            set
            {
                ixSpare06Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare07
        {
            get
            {
                return ixSpare07Field;
            }
            set
            {
                ixSpare07Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare08
        {
            get
            {
                return ixSpare08Field;
            }
            set
            {
                ixSpare08Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare09
        {
            get
            {
                return ixSpare09Field;
            }
            set
            {
                ixSpare09Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxReceiptDisplayEx
        {
            get
            {
                return ixReceiptDisplayExField;
            }
            set
            {
                ixReceiptDisplayExField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare11
        {
            get
            {
                return ixSpare11Field;
            }
            set
            {
                ixSpare11Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare12
        {
            get
            {
                return ixSpare12Field;
            }
            set
            {
                ixSpare12Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare13
        {
            get
            {
                return ixSpare13Field;
            }
            set
            {
                ixSpare13Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare14
        {
            get
            {
                return ixSpare14Field;
            }
            set
            {
                ixSpare14Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare15
        {
            get
            {
                return ixSpare15Field;
            }
            set
            {
                ixSpare15Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare16
        {
            get
            {
                return ixSpare16Field;
            }
            set
            {
                ixSpare16Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare17
        {
            get
            {
                return ixSpare17Field;
            }
            set
            {
                ixSpare17Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare18
        {
            get
            {
                return ixSpare18Field;
            }
            set
            {
                ixSpare18Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare19
        {
            get
            {
                return ixSpare19Field;
            }
            set
            {
                ixSpare19Field = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string IxSpare20
        {
            get
            {
                return ixSpare20Field;
            }
            set
            {
                ixSpare20Field = value;
            }
        }

        public HashtableFIPay ConvertXmlToHsh()
        {
            HashtableFIPay hsh = new HashtableFIPay();

            foreach (FIPAY_ENUM value in Enum.GetValues(typeof(FIPAY_ENUM)))
            {
                PropertyInfo prop = this.GetType().GetProperty(value.ToString());
                if (prop != null)
                {
                    var v = (string)prop.GetValue(this, null);
                    if (!string.IsNullOrEmpty(v))
                    {
                        while (v.Contains("&amp;", StringComparison.OrdinalIgnoreCase))
                            v = v.Replace("&amp;", "&", RegexOptions.IgnoreCase);
                        v = v.Replace("&#x1C;", Convert.ToChar(0x1C).ToString(), RegexOptions.IgnoreCase);
                        v = v.Replace("&#x1F;", Convert.ToChar(0x1F).ToString(), RegexOptions.IgnoreCase);
                        v = v.Replace("&#x1D;", Convert.ToChar(0x1D).ToString(), RegexOptions.IgnoreCase);
                        hsh[value] = v;
                    }
                }
            }

            return hsh;
        }
    }
}
