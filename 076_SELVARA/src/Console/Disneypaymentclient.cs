namespace SELVARA.Console
{
    using System.Xml.Serialization;
    public partial class Cytera {
    public partial class groupPriceProfileType {
        
        public amountType priceRate {
            get {
                return this.priceRateField;
            }
            set {
                this.priceRateField = value;
            }
        }
        
        public amountType totalGroupPrice {
            get {
                return this.totalGroupPriceField;
            }
            set {
                this.totalGroupPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("profiles")]
        public personProfileType[] profiles {
            get {
                return this.profilesField;
            }
            set {
                this.profilesField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class appliedDiscountDetailsType {
        
        private discountDetailType[] discDetailsField;
        
        private paymentMethodDiscountType[] allowedTendersField;
        
        [System.Xml.Serialization.XmlElementAttribute("discDetails")]
        public discountDetailType[] discDetails {
            get {
                return this.discDetailsField;
            }
            set {
                this.discDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("allowedTenders")]
        public paymentMethodDiscountType[] allowedTenders {
            get {
                return this.allowedTendersField;
            }
            set {
                this.allowedTendersField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class discountDetailType {
        
        private string nameField;
        
        private amountType amountField;
        
        private long percentageField;
        
        private bool percentageFieldSpecified;
        
        private string discountCodeField;

        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public amountType amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        public long percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool percentageSpecified {
            get {
                return this.percentageFieldSpecified;
            }
            set {
                this.percentageFieldSpecified = value;
            }
        }
        
        public string discountCode {
            get {
                return this.discountCodeField;
            }
            set {
                this.discountCodeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class paymentMethodDiscountType {
        
        private string issuerNameField;
        
        private bool issuerNameFieldSpecified;
        
        private string cardTypeField;
        
        private string cardProductNameField;
        
        public string issuerName {
            get {
                return this.issuerNameField;
            }
            set {
                this.issuerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool issuerNameSpecified {
            get {
                return this.issuerNameFieldSpecified;
            }
            set {
                this.issuerNameFieldSpecified = value;
            }
        }
        
        public string cardType {
            get {
                return this.cardTypeField;
            }
            set {
                this.cardTypeField = value;
            }
        }
        
        public string cardProductName {
            get {
                return this.cardProductNameField;
            }
            set {
                this.cardProductNameField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class validationCriteriaType {
        
        private string[] pmntMethodExclusionsField;
        
        private descriptorType[] validationCharacteristicsField;
        
        [System.Xml.Serialization.XmlElementAttribute("pmntMethodExclusions")]
        public string[] pmntMethodExclusions {
            get {
                return this.pmntMethodExclusionsField;
            }
            set {
                this.pmntMethodExclusionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("validationCharacteristics")]
        public descriptorType[] validationCharacteristics {
            get {
                return this.validationCharacteristicsField;
            }
            set {
                this.validationCharacteristicsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class overrideDetailsType {
        
        private OverrideTypeEnum overrideTypeField;
        
        private string otherOverrideNameField;
        
        private string[] overrideCodesField;
        
        private personIDType overridingPersonIdField;
        
        private string overridePurposeField;
        
        private descriptorType[] overrideCharacteristsField;
        
        public OverrideTypeEnum overrideType {
            get {
                return this.overrideTypeField;
            }
            set {
                this.overrideTypeField = value;
            }
        }
        
        public string otherOverrideName {
            get {
                return this.otherOverrideNameField;
            }
            set {
                this.otherOverrideNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("overrideCodes")]
        public string[] overrideCodes {
            get {
                return this.overrideCodesField;
            }
            set {
                this.overrideCodesField = value;
            }
        }
        
        public personIDType overridingPersonId {
            get {
                return this.overridingPersonIdField;
            }
            set {
                this.overridingPersonIdField = value;
            }
        }
        
        public string overridePurpose {
            get {
                return this.overridePurposeField;
            }
            set {
                this.overridePurposeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("overrideCharacterists")]
        public descriptorType[] overrideCharacterists {
            get {
                return this.overrideCharacteristsField;
            }
            set {
                this.overrideCharacteristsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class personIDType {
        
        private string idField;
        
        private personIdTypeEnum idTypeField;
        
        private string idSystemNameField;
        
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public personIdTypeEnum idType {
            get {
                return this.idTypeField;
            }
            set {
                this.idTypeField = value;
            }
        }
        
        public string idSystemName {
            get {
                return this.idSystemNameField;
            }
            set {
                this.idSystemNameField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class paymentSessionType {
        
        private sessionTokenType sessionTokenField;
        
        private string sessionTypeField;
        
        private sessionStatusTypeEnum statusField;
        
        private string paymentPageURLField;
        
        public sessionTokenType sessionToken {
            get {
                return this.sessionTokenField;
            }
            set {
                this.sessionTokenField = value;
            }
        }
        
        public string sessionType {
            get {
                return this.sessionTypeField;
            }
            set {
                this.sessionTypeField = value;
            }
        }
        
        public sessionStatusTypeEnum status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public string paymentPageURL {
            get {
                return this.paymentPageURLField;
            }
            set {
                this.paymentPageURLField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/paymentSession")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class sessionTokenType {
        
        private string tokenValueField;
        
        private string tokenEffectiveTsField;
        
        private int timeToLiveField;
        
        public string tokenValue {
            get {
                return this.tokenValueField;
            }
            set {
                this.tokenValueField = value;
            }
        }
        
        public string tokenEffectiveTs {
            get {
                return this.tokenEffectiveTsField;
            }
            set {
                this.tokenEffectiveTsField = value;
            }
        }
        
        public int timeToLive {
            get {
                return this.timeToLiveField;
            }
            set {
                this.timeToLiveField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class accountVerificationResultType {
        
        private paymentCardType cardDetailsField;
        
        private paymentConfirmationType paymentConfirmationField;
        
        public paymentCardType cardDetails {
            get {
                return this.cardDetailsField;
            }
            set {
                this.cardDetailsField = value;
            }
        }
        
        public paymentConfirmationType paymentConfirmation {
            get {
                return this.paymentConfirmationField;
            }
            set {
                this.paymentConfirmationField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class paymentCardType {
        
        private string issuerNameField;
        
        private bool issuerNameFieldSpecified;
        
        private bool defaultCardField;
        
        private bool defaultCardFieldSpecified;
        
        private cardTypeEnum cardTypeField;
        
        private cardDisplayType displayDetailsField;
        
        private descriptorType[] cardCharacteristicsField;
        
        private string idField;
        
        private tokenType cardTokenField;
        
        private cpCardDescriptorType cpCardDescriptorField;
        
        private string encryptedCardDescriptorField;
        
        [System.Xml.Serialization.XmlElementAttribute("cardToken")]
        public tokenType cardToken {
            get {
                return this.cardTokenField;
            }
            set {
                this.cardTokenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cpCardDescriptor")]
        public cpCardDescriptorType cpCardDescriptor {
            get {
                return this.cpCardDescriptorField;
            }
            set {
                this.cpCardDescriptorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("encryptedCardDescriptor")]
        public string encryptedCardDescriptor {
            get {
                return this.encryptedCardDescriptorField;
            }
            set {
                this.encryptedCardDescriptorField = value;
            }
        }
        
        public string issuerName {
            get {
                return this.issuerNameField;
            }
            set {
                this.issuerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool issuerNameSpecified {
            get {
                return this.issuerNameFieldSpecified;
            }
            set {
                this.issuerNameFieldSpecified = value;
            }
        }
        
        public bool defaultCard {
            get {
                return this.defaultCardField;
            }
            set {
                this.defaultCardField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool defaultCardSpecified {
            get {
                return this.defaultCardFieldSpecified;
            }
            set {
                this.defaultCardFieldSpecified = value;
            }
        }
        
        public cardTypeEnum cardType {
            get {
                return this.cardTypeField;
            }
            set {
                this.cardTypeField = value;
            }
        }
        
        public cardDisplayType displayDetails {
            get {
                return this.displayDetailsField;
            }
            set {
                this.displayDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cardCharacteristics")]
        public descriptorType[] cardCharacteristics {
            get {
                return this.cardCharacteristicsField;
            }
            set {
                this.cardCharacteristicsField = value;
            }
        }
        
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class cpCardDescriptorType {
        
        private string terminalEncCardNumberField;
        
        private cardTrackDetailsType trackDetailsField;
        
        private emvTagDataType[] emvTagDataField;
        
        private bool isEncryptedField;
        
        private bool isEncryptedFieldSpecified;
        
        private terminalEncryptionDetailsType terminalEncryptionDetailsField;

        private string cardExpiryField;

        public string cardExpiry
        {
            get
            {
                return this.cardExpiryField;
            }
            set
            {
                this.cardExpiryField = value;
            }
        }
        
        public string terminalEncCardNumber {
            get {
                return this.terminalEncCardNumberField;
            }
            set {
                this.terminalEncCardNumberField = value;
            }
        }
        
        public cardTrackDetailsType trackDetails {
            get {
                return this.trackDetailsField;
            }
            set {
                this.trackDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("emvTagData")]
        public emvTagDataType[] emvTagData {
            get {
                return this.emvTagDataField;
            }
            set {
                this.emvTagDataField = value;
            }
        }
        
        public bool isEncrypted {
            get {
                return this.isEncryptedField;
            }
            set {
                this.isEncryptedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isEncryptedSpecified {
            get {
                return this.isEncryptedFieldSpecified;
            }
            set {
                this.isEncryptedFieldSpecified = value;
            }
        }
        
        public terminalEncryptionDetailsType terminalEncryptionDetails {
            get {
                return this.terminalEncryptionDetailsField;
            }
            set {
                this.terminalEncryptionDetailsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class cardTrackDetailsType {
        
        private TrackTypeEnum typeField;
        
        private cardTrackDataType[] trackField;
        
        public TrackTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("track")]
        public cardTrackDataType[] track {
            get {
                return this.trackField;
            }
            set {
                this.trackField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class cardTrackDataType {
        
        private int trackNumberField;
        
        private string trackDataField;
        
        public int trackNumber {
            get {
                return this.trackNumberField;
            }
            set {
                this.trackNumberField = value;
            }
        }
        
        public string trackData {
            get {
                return this.trackDataField;
            }
            set {
                this.trackDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class emvTagDataType {
        
        private string tagNameField;
        
        public string tagLength;
        
        private bool tagLengthFieldSpecified;
        
        private string tagContentField;
        
        public string tagName {
            get {
                return this.tagNameField;
            }
            set {
                this.tagNameField = value;
            }
        }

        public void setTagLength(int tagLengthValue)
        {
            this.tagLength = tagLengthValue.ToString();
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tagLengthSpecified {
            get {
                return this.tagLengthFieldSpecified;
            }
            set {
                this.tagLengthFieldSpecified = value;
            }
        }
        
        public string tagContent {
            get {
                return this.tagContentField;
            }
            set {
                this.tagContentField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class terminalEncryptionDetailsType {
        
        private encryptionMethodEnum encryptionMethodField;
        
        private string encryptionFormatField;
        
        private string encryptionTransmissionBlockField;
        
        private string[] otherEncryptedElementsField;
        
        private descriptorType[] otherEncryptionDetailsField;
        
        public encryptionMethodEnum encryptionMethod {
            get {
                return this.encryptionMethodField;
            }
            set {
                this.encryptionMethodField = value;
            }
        }
        
        public string encryptionFormat {
            get {
                return this.encryptionFormatField;
            }
            set {
                this.encryptionFormatField = value;
            }
        }
        
        public string encryptionTransmissionBlock {
            get {
                return this.encryptionTransmissionBlockField;
            }
            set {
                this.encryptionTransmissionBlockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherEncryptedElements")]
        public string[] otherEncryptedElements {
            get {
                return this.otherEncryptedElementsField;
            }
            set {
                this.otherEncryptedElementsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherEncryptionDetails")]
        public descriptorType[] otherEncryptionDetails {
            get {
                return this.otherEncryptionDetailsField;
            }
            set {
                this.otherEncryptionDetailsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class cardResponseType {
        
        private string idField;
        
        private string txnIdField;
        
        private statusType statusField;
        
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string txnId {
            get {
                return this.txnIdField;
            }
            set {
                this.txnIdField = value;
            }
        }
        
        public statusType status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class receiptDetailsType {
        
        private cardMemberCredentialType credentialField;
        
        private credentialTypeEnum typeField;
        
        private string captureInformationField;
        
        private descriptorType[] receiptCharacteristicsField;
        
        public cardMemberCredentialType credential {
            get {
                return this.credentialField;
            }
            set {
                this.credentialField = value;
            }
        }
        
        public credentialTypeEnum type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public string captureInformation {
            get {
                return this.captureInformationField;
            }
            set {
                this.captureInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("receiptCharacteristics")]
        public descriptorType[] receiptCharacteristics {
            get {
                return this.receiptCharacteristicsField;
            }
            set {
                this.receiptCharacteristicsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/common")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class cardMemberCredentialType {
        
        private string simpleCredentialField;

        private string credentialFormatField;

        private bool isPinBypassField;

        public string simpleCredential
        {
            get
            {
                return this.simpleCredentialField;
            }
            set
            {
                this.simpleCredentialField = value;
            }
        }

        public bool isPinBypass
        {
            get
            {
                return this.isPinBypassField;
            }
            set
            {
                this.isPinBypassField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string credentialFormat
        {
            get
            {
                return this.credentialFormatField;
            }
            set
            {
                this.credentialFormatField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment/response")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class paymentResultType {
        
        private statusType statusField;
        
        private paymentDetailsType paymentDetailsField;
        
        private paymentConfirmationType paymentConfirmationField;
        
        private receiptDetailsType receiptDetailsField;
        
        private string txnTypeField;
        
        private string txnIdField;
        
        private string recognitionStatusField;
        
        private allowablePaymentOperationsEnum[] allowedFutureOperationsField;
        
        private emvTagDataType[] responseEmvTagsField;
        
        private descriptorType[] otherResponseDetailsField;
        
        private fraudScoreType[] fraudScoresField;
        
        public statusType status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public paymentDetailsType paymentDetails {
            get {
                return this.paymentDetailsField;
            }
            set {
                this.paymentDetailsField = value;
            }
        }
        
        public paymentConfirmationType paymentConfirmation {
            get {
                return this.paymentConfirmationField;
            }
            set {
                this.paymentConfirmationField = value;
            }
        }
        
        public receiptDetailsType receiptDetails {
            get {
                return this.receiptDetailsField;
            }
            set {
                this.receiptDetailsField = value;
            }
        }
        
        public string txnType {
            get {
                return this.txnTypeField;
            }
            set {
                this.txnTypeField = value;
            }
        }
        
        public string txnId {
            get {
                return this.txnIdField;
            }
            set {
                this.txnIdField = value;
            }
        }
        
        public string recognitionStatus {
            get {
                return this.recognitionStatusField;
            }
            set {
                this.recognitionStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("allowedFutureOperations")]
        public allowablePaymentOperationsEnum[] allowedFutureOperations {
            get {
                return this.allowedFutureOperationsField;
            }
            set {
                this.allowedFutureOperationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("responseEmvTags")]
        public emvTagDataType[] responseEmvTags {
            get {
                return this.responseEmvTagsField;
            }
            set {
                this.responseEmvTagsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherResponseDetails")]
        public descriptorType[] otherResponseDetails {
            get {
                return this.otherResponseDetailsField;
            }
            set {
                this.otherResponseDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fraudScores")]
        public fraudScoreType[] fraudScores {
            get {
                return this.fraudScoresField;
            }
            set {
                this.fraudScoresField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class paymentDetailsType {
        
        private tenderType tenderDetailsField;
        
        private amountType amountField;
        
        private amountType tipAmountField;
        
        private amountType remainingAmountField;
        
        private deviceDetailsType captureDeviceDetailsField;
        
        private termsAndConditionsType termsAndConditionsField;
        
        private econsentType econsentField;
        
        private descriptorType[] transactionCharacteristicsField;
        
        private string originationSystemsPaymentIDField;
        
        private string entryMethodField;
        
        private paymentMethodTypeEnum paymentMethodField;
        
        private bool paymentMethodFieldSpecified;
        
        public tenderType tenderDetails {
            get {
                return this.tenderDetailsField;
            }
            set {
                this.tenderDetailsField = value;
            }
        }
        
        public amountType amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        public amountType tipAmount {
            get {
                return this.tipAmountField;
            }
            set {
                this.tipAmountField = value;
            }
        }
        
        public amountType remainingAmount {
            get {
                return this.remainingAmountField;
            }
            set {
                this.remainingAmountField = value;
            }
        }
        
        public deviceDetailsType captureDeviceDetails {
            get {
                return this.captureDeviceDetailsField;
            }
            set {
                this.captureDeviceDetailsField = value;
            }
        }
        
        public termsAndConditionsType termsAndConditions {
            get {
                return this.termsAndConditionsField;
            }
            set {
                this.termsAndConditionsField = value;
            }
        }
        
        public econsentType econsent {
            get {
                return this.econsentField;
            }
            set {
                this.econsentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transactionCharacteristics")]
        public descriptorType[] transactionCharacteristics {
            get {
                return this.transactionCharacteristicsField;
            }
            set {
                this.transactionCharacteristicsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string originationSystemsPaymentID {
            get {
                return this.originationSystemsPaymentIDField;
            }
            set {
                this.originationSystemsPaymentIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string entryMethod {
            get {
                return this.entryMethodField;
            }
            set {
                this.entryMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public paymentMethodTypeEnum paymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentMethodSpecified {
            get {
                return this.paymentMethodFieldSpecified;
            }
            set {
                this.paymentMethodFieldSpecified = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tenderType {
        
        private cardTenderType paymentCardDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute("paymentCardDetails")]
        public cardTenderType paymentCardDetails {
            get {
                return this.paymentCardDetailsField;
            }
            set {
                this.paymentCardDetailsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class mediaTenderType {
        
        private string mediaIdField;
        
        private string mediaTypeField;
        
        private descriptorType[] mediaCharacteristicsField;
        
        public string mediaId {
            get {
                return this.mediaIdField;
            }
            set {
                this.mediaIdField = value;
            }
        }
        
        public string mediaType {
            get {
                return this.mediaTypeField;
            }
            set {
                this.mediaTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mediaCharacteristics")]
        public descriptorType[] mediaCharacteristics {
            get {
                return this.mediaCharacteristicsField;
            }
            set {
                this.mediaCharacteristicsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.cytera.dpr/adaptivepayment/payment")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class otherTenderType {
        
        private string tenderDocumentNumberField;
        
        private descriptorType[] tenderCharacteristicsField;
        
        public string tenderDocumentNumber {
            get {
                return this.tenderDocumentNumberField;
            }
            set {
                this.tenderDocumentNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("tenderCharacteristics")]
        public descriptorType[] tenderCharacteristics {
            get {
                return this.tenderCharacteristicsField;
            }
            set {
                this.tenderCharacteristicsField = value;
            }
        }
    }
    }
}
