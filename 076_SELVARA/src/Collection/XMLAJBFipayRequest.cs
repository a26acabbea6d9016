using System.Xml.Serialization;

namespace SELVARA.Collection
{
    using System;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using SELVARA.Console;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class XMLAJBFipayRequest {
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxCmd {
            get {
                return this.ixCmdField;
            }
            set {
                this.ixCmdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDebitInterfaceIdentification {
            get {
                return this.ixDebitInterfaceIdentificationField;
            }
            set {
                this.ixDebitInterfaceIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxCreditInterfaceIdentification {
            get {
                return this.ixCreditInterfaceIdentificationField;
            }
            set {
                this.ixCreditInterfaceIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxActionCode {
            get {
                return this.ixActionCodeField;
            }
            set {
                this.ixActionCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTimeOut {
            get {
                return this.ixTimeOutField;
            }
            set {
                this.ixTimeOutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDebitCredit {
            get {
                return this.ixDebitCreditField;
            }
            set {
                this.ixDebitCreditField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTermid {
            get {
                return this.ixTermidField;
            }
            set {
                this.ixTermidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxStoreNumber {
            get {
                return this.ixStoreNumberField;
            }
            set {
                this.ixStoreNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTerminalNumber {
            get {
                return this.ixTerminalNumberField;
            }
            set {
                this.ixTerminalNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTranType {
            get {
                return this.ixTranTypeField;
            }
            set {
                this.ixTranTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxForceOnline {
            get {
                return this.ixForceOnlineField;
            }
            set {
                this.ixForceOnlineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxCardType {
            get {
                return this.ixCardTypeField;
            }
            set {
                this.ixCardTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAccount {
            get {
                return this.ixAccountField;
            }
            set {
                this.ixAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxExpDate {
            get {
                return this.ixExpDateField;
            }
            set {
                this.ixExpDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSwipe {
            get {
                return this.ixSwipeField;
            }
            set {
                this.ixSwipeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAmount {
            get {
                return this.ixAmountField;
            }
            set {
                this.ixAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxInvoice {
            get {
                return this.ixInvoiceField;
            }
            set {
                this.ixInvoiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTranLanguage {
            get {
                return this.ixTranLanguageField;
            }
            set {
                this.ixTranLanguageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxForceAuthCode {
            get {
                return this.ixForceAuthCodeField;
            }
            set {
                this.ixForceAuthCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxOrgAmount {
            get {
                return this.ixOrgAmountField;
            }
            set {
                this.ixOrgAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxOptions {
            get {
                return this.ixOptionsField;
            }
            set {
                this.ixOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxBankUserData {
            get {
                return this.ixBankUserDataField;
            }
            set {
                this.ixBankUserDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPinPadID {
            get {
                return this.ixPinPadIDField;
            }
            set {
                this.ixPinPadIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxOperator {
            get {
                return this.ixOperatorField;
            }
            set {
                this.ixOperatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIssueNumber {
            get {
                return this.ixIssueNumberField;
            }
            set {
                this.ixIssueNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMgrOverrideID {
            get {
                return this.ixMgrOverrideIDField;
            }
            set {
                this.ixMgrOverrideIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeType {
            get {
                return this.ixChequeTypeField;
            }
            set {
                this.ixChequeTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeProvince {
            get {
                return this.ixChequeProvinceField;
            }
            set {
                this.ixChequeProvinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeDriverLic {
            get {
                return this.ixChequeDriverLicField;
            }
            set {
                this.ixChequeDriverLicField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeDateofBirth {
            get {
                return this.ixChequeDateofBirthField;
            }
            set {
                this.ixChequeDateofBirthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMailOrderAVSData {
            get {
                return this.ixMailOrderAVSDataField;
            }
            set {
                this.ixMailOrderAVSDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxStoreAddress {
            get {
                return this.ixStoreAddressField;
            }
            set {
                this.ixStoreAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxStoreAddress1 {
            get {
                return this.ixStoreAddress1Field;
            }
            set {
                this.ixStoreAddress1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPosEchoField {
            get {
                return this.ixPosEchoFieldField;
            }
            set {
                this.ixPosEchoFieldField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxStoreAddress3 {
            get {
                return this.ixStoreAddress3Field;
            }
            set {
                this.ixStoreAddress3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpdhCode {
            get {
                return this.ixSpdhCodeField;
            }
            set {
                this.ixSpdhCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAuthCode {
            get {
                return this.ixAuthCodeField;
            }
            set {
                this.ixAuthCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxReceiptDisplay {
            get {
                return this.ixReceiptDisplayField;
            }
            set {
                this.ixReceiptDisplayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxCrMerchant {
            get {
                return this.ixCrMerchantField;
            }
            set {
                this.ixCrMerchantField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDbMerchant {
            get {
                return this.ixDbMerchantField;
            }
            set {
                this.ixDbMerchantField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDefaultTimeout {
            get {
                return this.ixDefaultTimeoutField;
            }
            set {
                this.ixDefaultTimeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDraftCapture {
            get {
                return this.ixDraftCaptureField;
            }
            set {
                this.ixDraftCaptureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxRetCode {
            get {
                return this.ixRetCodeField;
            }
            set {
                this.ixRetCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPS2000 {
            get {
                return this.ixPS2000Field;
            }
            set {
                this.ixPS2000Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxRefNumber {
            get {
                return this.ixRefNumberField;
            }
            set {
                this.ixRefNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSeqNumber {
            get {
                return this.ixSeqNumberField;
            }
            set {
                this.ixSeqNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxBatchNumber {
            get {
                return this.ixBatchNumberField;
            }
            set {
                this.ixBatchNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPostingDate {
            get {
                return this.ixPostingDateField;
            }
            set {
                this.ixPostingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxLanguage {
            get {
                return this.ixLanguageField;
            }
            set {
                this.ixLanguageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDate {
            get {
                return this.ixDateField;
            }
            set {
                this.ixDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTime {
            get {
                return this.ixTimeField;
            }
            set {
                this.ixTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDepositData {
            get {
                return this.ixDepositDataField;
            }
            set {
                this.ixDepositDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIsoResp {
            get {
                return this.ixIsoRespField;
            }
            set {
                this.ixIsoRespField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxBankNodeID {
            get {
                return this.ixBankNodeIDField;
            }
            set {
                this.ixBankNodeIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAuthResponseTime {
            get {
                return this.ixAuthResponseTimeField;
            }
            set {
                this.ixAuthResponseTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxProductInfo {
            get {
                return this.ixProductInfoField;
            }
            set {
                this.ixProductInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDebitComLink {
            get {
                return this.ixDebitComLinkField;
            }
            set {
                this.ixDebitComLinkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDebitComBaudRate {
            get {
                return this.ixDebitComBaudRateField;
            }
            set {
                this.ixDebitComBaudRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDebitAccount {
            get {
                return this.ixDebitAccountField;
            }
            set {
                this.ixDebitAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPinPadDisplay {
            get {
                return this.ixPinPadDisplayField;
            }
            set {
                this.ixPinPadDisplayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAdditionalMesg {
            get {
                return this.ixAdditionalMesgField;
            }
            set {
                this.ixAdditionalMesgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPhone {
            get {
                return this.ixPhoneField;
            }
            set {
                this.ixPhoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxResponseTimeMilliSeconds {
            get {
                return this.ixResponseTimeMilliSecondsField;
            }
            set {
                this.ixResponseTimeMilliSecondsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxResponseDateTimeMilli {
            get {
                return this.ixResponseDateTimeMilliField;
            }
            set {
                this.ixResponseDateTimeMilliField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxHostApplication {
            get {
                return this.ixHostApplicationField;
            }
            set {
                this.ixHostApplicationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSSTInquiry {
            get {
                return this.ixSSTInquiryField;
            }
            set {
                this.ixSSTInquiryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeDetails {
            get {
                return this.ixChequeDetailsField;
            }
            set {
                this.ixChequeDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeDataType {
            get {
                return this.ixChequeDataTypeField;
            }
            set {
                this.ixChequeDataTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxChequeDataElem {
            get {
                return this.ixChequeDataElemField;
            }
            set {
                this.ixChequeDataElemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDatapacAddress {
            get {
                return this.ixDatapacAddressField;
            }
            set {
                this.ixDatapacAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPrimeCreditTermid {
            get {
                return this.ixPrimeCreditTermidField;
            }
            set {
                this.ixPrimeCreditTermidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPrimeDebitTermid {
            get {
                return this.ixPrimeDebitTermidField;
            }
            set {
                this.ixPrimeDebitTermidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSecCreditTermid {
            get {
                return this.ixSecCreditTermidField;
            }
            set {
                this.ixSecCreditTermidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSecDebitTermid {
            get {
                return this.ixSecDebitTermidField;
            }
            set {
                this.ixSecDebitTermidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxBankDepositData {
            get {
                return this.ixBankDepositDataField;
            }
            set {
                this.ixBankDepositDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMaxTry {
            get {
                return this.ixMaxTryField;
            }
            set {
                this.ixMaxTryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxCurrentTry {
            get {
                return this.ixCurrentTryField;
            }
            set {
                this.ixCurrentTryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxConnected {
            get {
                return this.ixConnectedField;
            }
            set {
                this.ixConnectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMatchTran {
            get {
                return this.ixMatchTranField;
            }
            set {
                this.ixMatchTranField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxNeedsReversal {
            get {
                return this.ixNeedsReversalField;
            }
            set {
                this.ixNeedsReversalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxACKMessage {
            get {
                return this.ixACKMessageField;
            }
            set {
                this.ixACKMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPrnFile {
            get {
                return this.ixPrnFileField;
            }
            set {
                this.ixPrnFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIsVoided {
            get {
                return this.ixIsVoidedField;
            }
            set {
                this.ixIsVoidedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIsVoid {
            get {
                return this.ixIsVoidField;
            }
            set {
                this.ixIsVoidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPinBlock {
            get {
                return this.ixPinBlockField;
            }
            set {
                this.ixPinBlockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMACField {
            get {
                return this.ixMACFieldField;
            }
            set {
                this.ixMACFieldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTranTypeDec {
            get {
                return this.ixTranTypeDecField;
            }
            set {
                this.ixTranTypeDecField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDispTranType {
            get {
                return this.ixDispTranTypeField;
            }
            set {
                this.ixDispTranTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIsSAFable {
            get {
                return this.ixIsSAFableField;
            }
            set {
                this.ixIsSAFableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDefCreditSupervisorID {
            get {
                return this.ixDefCreditSupervisorIDField;
            }
            set {
                this.ixDefCreditSupervisorIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDefDebitSupervisorID {
            get {
                return this.ixDefDebitSupervisorIDField;
            }
            set {
                this.ixDefDebitSupervisorIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDefCreditSupervisorPwd {
            get {
                return this.ixDefCreditSupervisorPwdField;
            }
            set {
                this.ixDefCreditSupervisorPwdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDefDebitSupervisorPwd {
            get {
                return this.ixDefDebitSupervisorPwdField;
            }
            set {
                this.ixDefDebitSupervisorPwdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSuperPinBlock {
            get {
                return this.ixSuperPinBlockField;
            }
            set {
                this.ixSuperPinBlockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxClerkNumber {
            get {
                return this.ixClerkNumberField;
            }
            set {
                this.ixClerkNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxFunctionCode {
            get {
                return this.ixFunctionCodeField;
            }
            set {
                this.ixFunctionCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDocNumber {
            get {
                return this.ixDocNumberField;
            }
            set {
                this.ixDocNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAuthFlag {
            get {
                return this.ixAuthFlagField;
            }
            set {
                this.ixAuthFlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTenderCode {
            get {
                return this.ixTenderCodeField;
            }
            set {
                this.ixTenderCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTenderType {
            get {
                return this.ixTenderTypeField;
            }
            set {
                this.ixTenderTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxAdjustmentType {
            get {
                return this.ixAdjustmentTypeField;
            }
            set {
                this.ixAdjustmentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxLineItems {
            get {
                return this.ixLineItemsField;
            }
            set {
                this.ixLineItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxClerk {
            get {
                return this.ixClerkField;
            }
            set {
                this.ixClerkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxEmployee {
            get {
                return this.ixEmployeeField;
            }
            set {
                this.ixEmployeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxFees {
            get {
                return this.ixFeesField;
            }
            set {
                this.ixFeesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTotal {
            get {
                return this.ixTotalField;
            }
            set {
                this.ixTotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxExtAmt {
            get {
                return this.ixExtAmtField;
            }
            set {
                this.ixExtAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxQuantity {
            get {
                return this.ixQuantityField;
            }
            set {
                this.ixQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTaxCertNumber {
            get {
                return this.ixTaxCertNumberField;
            }
            set {
                this.ixTaxCertNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxTaxAmount {
            get {
                return this.ixTaxAmountField;
            }
            set {
                this.ixTaxAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSalesPersonNo {
            get {
                return this.ixSalesPersonNoField;
            }
            set {
                this.ixSalesPersonNoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxDepartment {
            get {
                return this.ixDepartmentField;
            }
            set {
                this.ixDepartmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSku {
            get {
                return this.ixSkuField;
            }
            set {
                this.ixSkuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxClearMkdnAmt {
            get {
                return this.ixClearMkdnAmtField;
            }
            set {
                this.ixClearMkdnAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxPromoMkdnAmt {
            get {
                return this.ixPromoMkdnAmtField;
            }
            set {
                this.ixPromoMkdnAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxEmplDiscount {
            get {
                return this.ixEmplDiscountField;
            }
            set {
                this.ixEmplDiscountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxMiscType {
            get {
                return this.ixMiscTypeField;
            }
            set {
                this.ixMiscTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxIrecord {
            get {
                return this.ixIrecordField;
            }
            set {
                this.ixIrecordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare01 {
            get {
                return this.ixSpare01Field;
            }
            set {
                this.ixSpare01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare02 {
            get {
                return this.ixSpare02Field;
            }
            set {
                this.ixSpare02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare03 {
            get {
                return this.ixSpare03Field;
            }
            set {
                this.ixSpare03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare04 {
            get {
                return this.ixSpare04Field;
            }
            set {
                this.ixSpare04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare05 {
            get {
                return this.ixSpare05Field;
            }
            set {
                this.ixSpare05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare06 {
            get {
                return this.ixSpare06Field;
            }
            set {
                this.ixSpare06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare07 {
            get {
                return this.ixSpare07Field;
            }
            set {
                this.ixSpare07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare08 {
            get {
                return this.ixSpare08Field;
            }
            set {
                this.ixSpare08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare09 {
            get {
                return this.ixSpare09Field;
            }
            set {
                this.ixSpare09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxReceiptDisplayEx {
            get {
                return this.ixReceiptDisplayExField;
            }
            set {
                this.ixReceiptDisplayExField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare11 {
            get {
                return this.ixSpare11Field;
            }
            set {
                this.ixSpare11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare12 {
            get {
                return this.ixSpare12Field;
            }
            set {
                this.ixSpare12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare13 {
            get {
                return this.ixSpare13Field;
            }
            set {
                this.ixSpare13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare14 {
            get {
                return this.ixSpare14Field;
            }
            set {
                this.ixSpare14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare15 {
            get {
                return this.ixSpare15Field;
            }
            set {
                this.ixSpare15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare16 {
            get {
                return this.ixSpare16Field;
            }
            set {
                this.ixSpare16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare17 {
            get {
                return this.ixSpare17Field;
            }
            set {
                this.ixSpare17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare18 {
            get {
                return this.ixSpare18Field;
            }
            set {
                this.ixSpare18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare19 {
            get {
                return this.ixSpare19Field;
            }
            set {
                this.ixSpare19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IxSpare20 {
            get {
                return this.ixSpare20Field;
            }
            set {
                this.ixSpare20Field = value;
            }
        }

        public HashtableFIPay ConvertXmlToHsh()
        {
            var result = new HashtableFIPay();

            foreach (var valname in System.Enum.GetValues(typeof (SELVARA.Console.FIPAY_ENUM)))
            {
                var pi = GetType().GetProperty(valname.ToString());

                if (pi != null)
                {
                    var entry = (string) pi.GetValue(this, null);

                    if (!string.IsNullOrEmpty(entry))
                    {
                        while (entry.Contains("&amp;", StringComparison.OrdinalIgnoreCase))
                        {
                            entry = entry.Replace("&amp;", "&", RegexOptions.IgnoreCase);
                        }

                        entry = entry.Replace("&#x1C;", ((char) 28).ToString(), RegexOptions.IgnoreCase);
                        entry = entry.Replace("&#x1F;", ((char) 31).ToString(), RegexOptions.IgnoreCase);
                        entry = entry.Replace("&#x1D;", ((char) 29).ToString(), RegexOptions.IgnoreCase);
                        entry = entry.Replace("&lt;", "<", RegexOptions.IgnoreCase);
                        entry = entry.Replace("&gt;", ">", RegexOptions.IgnoreCase);
                        entry = entry.Replace(",", " ");

                        result[(SELVARA.Console.FIPAY_ENUM) valname] = entry;
                    }
                }
            }


            return result;
        }
    }
}
