namespace SELVARA.Console {
    using System.Xml.Serialization;

    public partial class Cytera {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class cardTenderType {
        
        private paymentCardType cardDetailsField;
        
        private personProfileType cardHolderProfileField;
        
        private authorizationDetailsType authorizationInfoField;
        
        private bool cardOnFileIndicatorField;
        
        private bool cardOnFileIndicatorFieldSpecified;
        
        private bool defaultCardIndicatorField;
        
        private bool defaultCardIndicatorFieldSpecified;
        
        private string cardAssignNameField;
        
        /// <remarks/>
        public paymentCardType cardDetails {
            get {
                return this.cardDetailsField;
            }
            set {
                this.cardDetailsField = value;
            }
        }
        
        /// <remarks/>
        public personProfileType cardHolderProfile {
            get {
                return this.cardHolderProfileField;
            }
            set {
                this.cardHolderProfileField = value;
            }
        }
        
        /// <remarks/>
        public authorizationDetailsType authorizationInfo {
            get {
                return this.authorizationInfoField;
            }
            set {
                this.authorizationInfoField = value;
            }
        }
        
        /// <remarks/>
        public bool cardOnFileIndicator {
            get {
                return this.cardOnFileIndicatorField;
            }
            set {
                this.cardOnFileIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cardOnFileIndicatorSpecified {
            get {
                return this.cardOnFileIndicatorFieldSpecified;
            }
            set {
                this.cardOnFileIndicatorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool defaultCardIndicator {
            get {
                return this.defaultCardIndicatorField;
            }
            set {
                this.defaultCardIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool defaultCardIndicatorSpecified {
            get {
                return this.defaultCardIndicatorFieldSpecified;
            }
            set {
                this.defaultCardIndicatorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string cardAssignName {
            get {
                return this.cardAssignNameField;
            }
            set {
                this.cardAssignNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class authorizationDetailsType {
        
        private bool emvfallBackTypeFieldSpecified;
        
        private emvEntryModeEnum emvEntryModeField;
        
        private offlineAuthDetailsType offlineAuthField;

        private bool typeFieldSpecified;
        
        private bool modeFieldSpecified;
        
        private bool quickChipInField;
        
        private bool enforcePositiveAuthField;        
        
        private cardMemberValidationDataType[] cardMemberValidationDataField;
        
        private cryptogramType[] cardCryptogramsField;

        private bool cardTxnTypeFieldSpecified;

        private bool walletSourceFieldSpecified;

        private bool contactlessModeFieldSpecified;

        private paymentConfirmationType originalAuthConfirmationField;
        
        private descriptorType[] authCharacteristicsField;
        
        private bool lockOpenToBuyIndicatorField;
        
        private bool lockOpenToBuyIndicatorFieldSpecified;
        
        private processorDetailsType processorDetailsField;

        /// <remarks/>
        public string captureMethod;
        public string emvfallBackType;
        public string emvEntryMode;
        public string type;
        public string mode;
        public string cardTxnType;
        public string walletSource;
        public string ContactlessMode;
		
		public authorizationDetailsType() {
            this.quickChipInField = false;
            this.enforcePositiveAuthField = false;
        }
        
        /// <remarks/>
        public void setCaptureMethod(captureMethodEnum captureMethodValue) {
            this.captureMethod = captureMethodValue.ToString();
        }

        /// <remarks/>
        public void SetEmvfallBackType(FallBackTypeEnum emvfallBackTypeValue) {
            this.emvfallBackType = emvfallBackTypeValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool emvfallBackTypeSpecified {
            get {
                return this.emvfallBackTypeFieldSpecified;
            }
            set {
                this.emvfallBackTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public void setEmvEntryMode(emvEntryModeEnum emvEntryModeValue) {
            this.emvEntryMode = emvEntryModeValue.ToString();
        }
        
        /// <remarks/>
        public offlineAuthDetailsType offlineAuth {
            get {
                return this.offlineAuthField;
            }
            set {
                this.offlineAuthField = value;
            }
        }

        /// <remarks/>
        public void setType(authorizationTypeEnum typeValue) {
            this.type = typeValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public void setAuthorizationModeTypeEnum(authorizationModeTypeEnum modeValue) {
            this.mode = modeValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool modeSpecified {
            get {
                return this.modeFieldSpecified;
            }
            set {
                this.modeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool quickChipIn {
            get {
                return this.quickChipInField;
            }
            set {
                this.quickChipInField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool enforcePositiveAuth {
            get {
                return this.enforcePositiveAuthField;
            }
            set {
                this.enforcePositiveAuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cardMemberValidationData")]
        public cardMemberValidationDataType[] cardMemberValidationData {
            get {
                return this.cardMemberValidationDataField;
            }
            set {
                this.cardMemberValidationDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cardCryptograms")]
        public cryptogramType[] cardCryptograms {
            get {
                return this.cardCryptogramsField;
            }
            set {
                this.cardCryptogramsField = value;
            }
        }

        /// <remarks/>
        public void setCardTxnType(cardTxnTypeEnum cardTxnTypeValue) {
            this.cardTxnType = cardTxnTypeValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cardTxnTypeSpecified {
            get {
                return this.cardTxnTypeFieldSpecified;
            }
            set {
                this.cardTxnTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public void setWalletSource(walletTypeEnum walletSourceValue) {
            this.walletSource = walletSourceValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool walletSourceSpecified {
            get {
                return this.walletSourceFieldSpecified;
            }
            set {
                this.walletSourceFieldSpecified = value;
            }
        }

        /// <remarks/>
        public void setContactlessMode(contactlessModeTypeEnum ContactlessModeValue) {
            this.ContactlessMode = ContactlessModeValue.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContactlessModeSpecified {
            get {
                return this.contactlessModeFieldSpecified;
            }
            set {
                this.contactlessModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public paymentConfirmationType originalAuthConfirmation {
            get {
                return this.originalAuthConfirmationField;
            }
            set {
                this.originalAuthConfirmationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("authCharacteristics")]
        public descriptorType[] authCharacteristics {
            get {
                return this.authCharacteristicsField;
            }
            set {
                this.authCharacteristicsField = value;
            }
        }
        
        /// <remarks/>
        public bool lockOpenToBuyIndicator {
            get {
                return this.lockOpenToBuyIndicatorField;
            }
            set {
                this.lockOpenToBuyIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lockOpenToBuyIndicatorSpecified {
            get {
                return this.lockOpenToBuyIndicatorFieldSpecified;
            }
            set {
                this.lockOpenToBuyIndicatorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public processorDetailsType processorDetails {
            get {
                return this.processorDetailsField;
            }
            set {
                this.processorDetailsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class offlineAuthDetailsType {
        
        private string standInAuthCodeField;
        
        private string issuerAuthCodeField;
        
        private string paymentPlatformProcessIDField;
        
        private string paymentPlatformTransactionIDField;
        
        private personIDType authApproverIDField;
        
        private System.DateTime authTimeField;
        
        private bool authTimeFieldSpecified;
        
        private string reasonField;
        
        private offlineAuthTypeEnum typeField;
        
        private bool typeFieldSpecified;
        
        /// <remarks/>
        public string issuerAuthCode {
            get {
                return this.issuerAuthCodeField;
            }
            set {
                this.issuerAuthCodeField = value;
            }
        }
        
        /// <remarks/>
        public string standInAuthCode {
            get {
                return this.standInAuthCodeField;
            }
            set {
                this.standInAuthCodeField = value;
            }
        }
        
        /// <remarks/>
        public string paymentPlatformProcessID {
            get {
                return this.paymentPlatformProcessIDField;
            }
            set {
                this.paymentPlatformProcessIDField = value;
            }
        }
        
        /// <remarks/>
        public string paymentPlatformTransactionID {
            get {
                return this.paymentPlatformTransactionIDField;
            }
            set {
                this.paymentPlatformTransactionIDField = value;
            }
        }
        
        /// <remarks/>
        public personIDType authApproverID {
            get {
                return this.authApproverIDField;
            }
            set {
                this.authApproverIDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime authTime {
            get {
                return this.authTimeField;
            }
            set {
                this.authTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool authTimeSpecified {
            get {
                return this.authTimeFieldSpecified;
            }
            set {
                this.authTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
        
        /// <remarks/>
        public offlineAuthTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class cardMemberValidationDataType {
        
        private cardMemberCredentialType credentialField;
        
        private credentialTypeEnum typeField;
        
        private bool encryptedField;
        
        private bool encryptedFieldSpecified;
        
        private keyInfoType cryptoKeyField;
        
        private string last4DigitsOfCardField;
        
        private string keySerialNumberField;

        /// <remarks/>
        private descriptorType[] credentialDescriptorField;
        
        /// <remarks/>
        public cardMemberCredentialType credential {
            get {
                return this.credentialField;
            }
            set {
                this.credentialField = value;
            }
        }
        
        /// <remarks/>
        public credentialTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public bool encrypted {
            get {
                return this.encryptedField;
            }
            set {
                this.encryptedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool encryptedSpecified {
            get {
                return this.encryptedFieldSpecified;
            }
            set {
                this.encryptedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public keyInfoType cryptoKey {
            get {
                return this.cryptoKeyField;
            }
            set {
                this.cryptoKeyField = value;
            }
        }

        /// <remarks/>
        public string last4DigitsOfCard {
            get {
                return this.last4DigitsOfCardField;
            }
            set {
                this.last4DigitsOfCardField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("keySerialNumber")]
        public string keySerialNumber {
            get {
                return this.keySerialNumberField;
            }
            set {
                this.keySerialNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("credentialDescriptor")]
        public descriptorType[] credentialDescriptor {
            get {
                return this.credentialDescriptorField;
            }
            set {
                this.credentialDescriptorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class keyInfoType {
        
        private string asymmetricKeyAliasField;
        
        private string asymmetricKeyAlgorithmField;
        
        private bool asymmetricKeyAlgorithmFieldSpecified;
        
        private string asymmetricKeyTransformationField;
        
        private bool asymmetricKeyTransformationFieldSpecified;
        
        private string symmetricKeyContentField;
        
        private string symmetricKeyAlgorithmField;
        
        private bool symmetricKeyAlgorithmFieldSpecified;
        
        private string symmetricKeyTransformationField;
        
        private bool symmetricKeyTransformationFieldSpecified;
        
        private keyPurposeEnum purposeCodeField;
        
        private bool purposeCodeFieldSpecified;
        
        /// <remarks/>
        public string asymmetricKeyAlias {
            get {
                return this.asymmetricKeyAliasField;
            }
            set {
                this.asymmetricKeyAliasField = value;
            }
        }
        
        /// <remarks/>
        public string asymmetricKeyAlgorithm {
            get {
                return this.asymmetricKeyAlgorithmField;
            }
            set {
                this.asymmetricKeyAlgorithmField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool asymmetricKeyAlgorithmSpecified {
            get {
                return this.asymmetricKeyAlgorithmFieldSpecified;
            }
            set {
                this.asymmetricKeyAlgorithmFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string asymmetricKeyTransformation {
            get {
                return this.asymmetricKeyTransformationField;
            }
            set {
                this.asymmetricKeyTransformationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool asymmetricKeyTransformationSpecified {
            get {
                return this.asymmetricKeyTransformationFieldSpecified;
            }
            set {
                this.asymmetricKeyTransformationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string symmetricKeyContent {
            get {
                return this.symmetricKeyContentField;
            }
            set {
                this.symmetricKeyContentField = value;
            }
        }
        
        /// <remarks/>
        public string symmetricKeyAlgorithm {
            get {
                return this.symmetricKeyAlgorithmField;
            }
            set {
                this.symmetricKeyAlgorithmField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool symmetricKeyAlgorithmSpecified {
            get {
                return this.symmetricKeyAlgorithmFieldSpecified;
            }
            set {
                this.symmetricKeyAlgorithmFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string symmetricKeyTransformation {
            get {
                return this.symmetricKeyTransformationField;
            }
            set {
                this.symmetricKeyTransformationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool symmetricKeyTransformationSpecified {
            get {
                return this.symmetricKeyTransformationFieldSpecified;
            }
            set {
                this.symmetricKeyTransformationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public keyPurposeEnum purposeCode {
            get {
                return this.purposeCodeField;
            }
            set {
                this.purposeCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool purposeCodeSpecified {
            get {
                return this.purposeCodeFieldSpecified;
            }
            set {
                this.purposeCodeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class cryptogramType {
        
        private string cryptogramContentField;
        
        private cryptogramTypeEnum typeField;
        
        private FreshnessIndicatorEnum freshnessIndicatorField;
        
        private bool freshnessIndicatorFieldSpecified;

        /// <remarks/>
        public string cryptogramContent {
            get {
                return this.cryptogramContentField;
            }
            set {
                this.cryptogramContentField = value;
            }
        }
        
        /// <remarks/>
        public cryptogramTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public FreshnessIndicatorEnum freshnessIndicator {
            get {
                return this.freshnessIndicatorField;
            }
            set {
                this.freshnessIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool freshnessIndicatorSpecified {
            get {
                return this.freshnessIndicatorFieldSpecified;
            }
            set {
                this.freshnessIndicatorFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class processorDetailsType {
        
        private string processorNameField;
        
        private descriptorType[] processorParamsField;
        
        /// <remarks/>
        public string processorName {
            get {
                return this.processorNameField;
            }
            set {
                this.processorNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("processorParams")]
        public descriptorType[] processorParams {
            get {
                return this.processorParamsField;
            }
            set {
                this.processorParamsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class checkTenderType {
        
        private checkDescriptorType encryptedCheckDescriptorField;
        
        private string documentOriginatorField;
        
        private string authorizationCodeField;
        
        private string checkAuthorizerNameField;
        
        private CheckTypeEnum typeField;
        
        private checkImageType[] imagesField;
        
        private descriptorType[] checkCharacteristicsField;

        /// <remarks/>
        public checkTenderType() {
            this.typeField = CheckTypeEnum.PAPER;
        }
        
        /// <remarks/>
        public checkDescriptorType encryptedCheckDescriptor {
            get {
                return this.encryptedCheckDescriptorField;
            }
            set {
                this.encryptedCheckDescriptorField = value;
            }
        }
        
        /// <remarks/>
        public string documentOriginator {
            get {
                return this.documentOriginatorField;
            }
            set {
                this.documentOriginatorField = value;
            }
        }
        
        /// <remarks/>
        public string authorizationCode {
            get {
                return this.authorizationCodeField;
            }
            set {
                this.authorizationCodeField = value;
            }
        }
        
        /// <remarks/>
        public string checkAuthorizerName {
            get {
                return this.checkAuthorizerNameField;
            }
            set {
                this.checkAuthorizerNameField = value;
            }
        }
        
        /// <remarks/>
        public CheckTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("images")]
        public checkImageType[] images {
            get {
                return this.imagesField;
            }
            set {
                this.imagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("checkCharacteristics")]
        public descriptorType[] checkCharacteristics {
            get {
                return this.checkCharacteristicsField;
            }
            set {
                this.checkCharacteristicsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class checkDescriptorType {
        
        private string checkNumberField;
        
        private bankAccountDetailsType bankAcccountDetailsField;
        
        /// <remarks/>
        public string checkNumber {
            get {
                return this.checkNumberField;
            }
            set {
                this.checkNumberField = value;
            }
        }
        
        /// <remarks/>
        public bankAccountDetailsType bankAcccountDetails {
            get {
                return this.bankAcccountDetailsField;
            }
            set {
                this.bankAcccountDetailsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class bankAccountDetailsType {
        
        private string accountNumberField;
        
        private string routingNumberField;
        
        private string branchIDField;
        
        /// <remarks/>
        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string routingNumber {
            get {
                return this.routingNumberField;
            }
            set {
                this.routingNumberField = value;
            }
        }
        
        /// <remarks/>
        public string branchID {
            get {
                return this.branchIDField;
            }
            set {
                this.branchIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class checkImageType {
        
        private CheckImageTypeEnum typeField;
        
        private ImageDataType imageField;
        
        /// <remarks/>
        public CheckImageTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public ImageDataType image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class ImageDataType {
        
        private string fileExtensionField;
        
        private string encodingField;
        
        private string cmsURLField;
        
        private int widthField;
        
        private bool widthFieldSpecified;
        
        private int hightField;

        private bool hightFieldSpecified;
        
        private byte[] imageContentField;

        /// <remarks/>
        public string fileExtension {
            get {
                return this.fileExtensionField;
            }
            set {
                this.fileExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string encoding {
            get {
                return this.encodingField;
            }
            set {
                this.encodingField = value;
            }
        }
        
        /// <remarks/>
        public string cmsURL {
            get {
                return this.cmsURLField;
            }
            set {
                this.cmsURLField = value;
            }
        }
        
        /// <remarks/>
        public int width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool widthSpecified {
            get {
                return this.widthFieldSpecified;
            }
            set {
                this.widthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int hight {
            get {
                return this.hightField;
            }
            set {
                this.hightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hightSpecified {
            get {
                return this.hightFieldSpecified;
            }
            set {
                this.hightFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] imageContent {
            get {
                return this.imageContentField;
            }
            set {
                this.imageContentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class kttwTenderType {
        
        private string kttwNumberField;
        
        private string resortCodeField;
        
        private string productIdField;
        
        private string facilityIdField;
        
        private string campusIdField;
        
        private string txnGuestIdField;
        
        private string mealPeriodField;
        
        private int numberOfGuestsField;
        
        private string tenderTypeField;
        
        private string encodedLastNameField;
        
        private int rooomNumberField;
        
        private cardMemberValidationDataType[] cardMemberValidationDataField;
        
        private descriptorType[] kttwCharacteristicsField;

        /// <remarks/>
        private processorConfirmationType[] processorConfirmationField;
        
        /// <remarks/>
        public string kttwNumber {
            get {
                return this.kttwNumberField;
            }
            set {
                this.kttwNumberField = value;
            }
        }
        
        /// <remarks/>
        public string resortCode {
            get {
                return this.resortCodeField;
            }
            set {
                this.resortCodeField = value;
            }
        }
        
        /// <remarks/>
        public string productId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        /// <remarks/>
        public string facilityId {
            get {
                return this.facilityIdField;
            }
            set {
                this.facilityIdField = value;
            }
        }
        
        /// <remarks/>
        public string campusId {
            get {
                return this.campusIdField;
            }
            set {
                this.campusIdField = value;
            }
        }
        
        /// <remarks/>
        public string txnGuestId {
            get {
                return this.txnGuestIdField;
            }
            set {
                this.txnGuestIdField = value;
            }
        }
        
        /// <remarks/>
        public string mealPeriod {
            get {
                return this.mealPeriodField;
            }
            set {
                this.mealPeriodField = value;
            }
        }
        
        /// <remarks/>
        public int numberOfGuests {
            get {
                return this.numberOfGuestsField;
            }
            set {
                this.numberOfGuestsField = value;
            }
        }
        
        /// <remarks/>
        public string tenderType {
            get {
                return this.tenderTypeField;
            }
            set {
                this.tenderTypeField = value;
            }
        }
        
        /// <remarks/>
        public string encodedLastName {
            get {
                return this.encodedLastNameField;
            }
            set {
                this.encodedLastNameField = value;
            }
        }
        
        /// <remarks/>
        public int rooomNumber {
            get {
                return this.rooomNumberField;
            }
            set {
                this.rooomNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cardMemberValidationData")]
        public cardMemberValidationDataType[] cardMemberValidationData {
            get {
                return this.cardMemberValidationDataField;
            }
            set {
                this.cardMemberValidationDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("kttwCharacteristics")]
        public descriptorType[] kttwCharacteristics {
            get {
                return this.kttwCharacteristicsField;
            }
            set {
                this.kttwCharacteristicsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("processorConfirmation")]
        public processorConfirmationType[] processorConfirmation {
            get {
                return this.processorConfirmationField;
            }
            set {
                this.processorConfirmationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/payment")]
	public class voucherTenderType {
        
        private string voucherNumberField;
        
        private string jobNumberField;
        
        private string glAccountField;
        
        private string costCenterField;
        
        private string profitCenterField;
        
        private string wbsNumberField;
        
        private cardMemberValidationDataType[] kttwValidationDataField;

        /// <remarks/>
        private descriptorType[] voucherCharacteristicsField;
        
        /// <remarks/>
        public string voucherNumber {
            get {
                return this.voucherNumberField;
            }
            set {
                this.voucherNumberField = value;
            }
        }
        
        /// <remarks/>
        public string jobNumber {
            get {
                return this.jobNumberField;
            }
            set {
                this.jobNumberField = value;
            }
        }
        
        /// <remarks/>
        public string glAccount {
            get {
                return this.glAccountField;
            }
            set {
                this.glAccountField = value;
            }
        }
        
        /// <remarks/>
        public string costCenter {
            get {
                return this.costCenterField;
            }
            set {
                this.costCenterField = value;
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
        
        /// <remarks/>
        public string wbsNumber {
            get {
                return this.wbsNumberField;
            }
            set {
                this.wbsNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("kttwValidationData")]
        public cardMemberValidationDataType[] kttwValidationData {
            get {
                return this.kttwValidationDataField;
            }
            set {
                this.kttwValidationDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("voucherCharacteristics")]
        public descriptorType[] voucherCharacteristics {
            get {
                return this.voucherCharacteristicsField;
            }
            set {
                this.voucherCharacteristicsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://com.cytera.dpr/adaptivepayment/common")]
	public class deviceDetailsType {
        
        private string idField;
        
        private deviceTypeEnum typeField;
        
        private bool typeFieldSpecified;
        
        private string serialNumberField;
        
        private string ipAddressField;
        
        private string makeField;
        
        private string modelField;
        
        private string generationField;
        
        private string sequenceField;
        
        private string oSversionField;
        
        private string capabilityCodeField;

        /// <remarks/>
        private descriptorType[] deviceReferenceDataField;
        
        /// <remarks/>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public deviceTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string serialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ipAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        /// <remarks/>
        public string make {
            get {
                return this.makeField;
            }
            set {
                this.makeField = value;
            }
        }
        
        /// <remarks/>
        public string model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        /// <remarks/>
        public string generation {
            get {
                return this.generationField;
            }
            set {
                this.generationField = value;
            }
        }
        
        /// <remarks/>
        public string sequence {
            get {
                return this.sequenceField;
            }
            set {
                this.sequenceField = value;
            }
        }
        
        /// <remarks/>
        public string OSversion {
            get {
                return this.oSversionField;
            }
            set {
                this.oSversionField = value;
            }
        }
        
        /// <remarks/>
        public string capabilityCode {
            get {
                return this.capabilityCodeField;
            }
            set {
                this.capabilityCodeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deviceReferenceData")]
        public descriptorType[] deviceReferenceData {
            get {
                return this.deviceReferenceDataField;
            }
            set {
                this.deviceReferenceDataField = value;
            }
        }
    }
    }
}
