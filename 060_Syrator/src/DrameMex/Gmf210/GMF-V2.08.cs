namespace DrameMex.Gmf210 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class DebitGrp {
        
        private string payeePhoneNumField;

        private string payeeAcctNumField;

        private string payeeIDField;

        private string billingIndField;

        private string fPIField;

        public string PayeePhoneNum {
            get {
                return this.payeePhoneNumField;
            }
            set {
                this.payeePhoneNumField = value;
            }
        }
        
        public string PayeeAcctNum {
            get {
                return this.payeeAcctNumField;
            }
            set {
                this.payeeAcctNumField = value;
            }
        }
        
        public string PayeeID {
            get {
                return this.payeeIDField;
            }
            set {
                this.payeeIDField = value;
            }
        }
        
        public string BillingInd {
            get {
                return this.billingIndField;
            }
            set {
                this.billingIndField = value;
            }
        }
        
        public string FPI {
            get {
                return this.fPIField;
            }
            set {
                this.fPIField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class RespGrp {
        
        private string respCodeField;

        private string authIDField;

        private string addtlRespDataField;

        private string sttlmDateField;

        private string athNtwkIDField;

        private string errorDataField;

        public string RespCode {
            get {
                return this.respCodeField;
            }
            set {
                this.respCodeField = value;
            }
        }
        
        public string AuthID {
            get {
                return this.authIDField;
            }
            set {
                this.authIDField = value;
            }
        }
        
        public string AddtlRespData {
            get {
                return this.addtlRespDataField;
            }
            set {
                this.addtlRespDataField = value;
            }
        }
        
        public string SttlmDate {
            get {
                return this.sttlmDateField;
            }
            set {
                this.sttlmDateField = value;
            }
        }
        
        public string AthNtwkID {
            get {
                return this.athNtwkIDField;
            }
            set {
                this.athNtwkIDField = value;
            }
        }
        
        public string ErrorData {
            get {
                return this.errorDataField;
            }
            set {
                this.errorDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class OrigAuthGrp {
        
        private string origAuthIDField;

        private string origLocalDateTimeField;

        private string origTranDateTimeField;

        private string origSTANField;

        private string origRespCodeField;

        public string OrigAuthID {
            get {
                return this.origAuthIDField;
            }
            set {
                this.origAuthIDField = value;
            }
        }
        
        public string OrigLocalDateTime {
            get {
                return this.origLocalDateTimeField;
            }
            set {
                this.origLocalDateTimeField = value;
            }
        }
        
        public string OrigTranDateTime {
            get {
                return this.origTranDateTimeField;
            }
            set {
                this.origTranDateTimeField = value;
            }
        }
        
        public string OrigSTAN {
            get {
                return this.origSTANField;
            }
            set {
                this.origSTANField = value;
            }
        }
        
        public string OrigRespCode {
            get {
                return this.origRespCodeField;
            }
            set {
                this.origRespCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class RejectResponseDetails {
        
        private CommonGrp commonGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class HostTotDetGrp {
        
        private string cardTagField;

        private string txnCtField;

        private string cardTxnAmtField;

        public string CardTag {
            get {
                return this.cardTagField;
            }
            set {
                this.cardTagField = value;
            }
        }
        
        public string TxnCt {
            get {
                return this.txnCtField;
            }
            set {
                this.txnCtField = value;
            }
        }
        
        public string CardTxnAmt {
            get {
                return this.cardTxnAmtField;
            }
            set {
                this.cardTxnAmtField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class AdminResponseDetails {
        
        private CommonGrp commonGrpField;

        private RespGrp respGrpField;

        private HostTotGrp hostTotGrpField;

        private HostTotDetGrp[] hostTotDetGrpField;

        private FileDLGrp fileDLGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
        
        public HostTotGrp HostTotGrp {
            get {
                return this.hostTotGrpField;
            }
            set {
                this.hostTotGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("HostTotDetGrp")]
        public HostTotDetGrp[] HostTotDetGrp {
            get {
                return this.hostTotDetGrpField;
            }
            set {
                this.hostTotDetGrpField = value;
            }
        }
        
        public FileDLGrp FileDLGrp {
            get {
                return this.fileDLGrpField;
            }
            set {
                this.fileDLGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class HostTotGrp {
        
        private TotReqDateType totReqDateField;

        private bool totReqDateFieldSpecified;

        private string passwordField;

        private string netSettleAmtField;

        public TotReqDateType TotReqDate {
            get {
                return this.totReqDateField;
            }
            set {
                this.totReqDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotReqDateSpecified {
            get {
                return this.totReqDateFieldSpecified;
            }
            set {
                this.totReqDateFieldSpecified = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public string NetSettleAmt {
            get {
                return this.netSettleAmtField;
            }
            set {
                this.netSettleAmtField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class FileDLGrp {
        
        private FileTypeType fileTypeField;

        private bool fileTypeFieldSpecified;

        private FunCodeType funCodeField;

        private bool funCodeFieldSpecified;

        private string currFileCreationDtField;

        private string fileSizeField;

        private string fileCRC16Field;

        private string fBSeqField;

        private string reqFBMaxSizeField;

        private string reqFileOffsetField;

        private string nextFileDLOffsetField;

        private string fBDataField;

        public FileTypeType FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FileTypeSpecified {
            get {
                return this.fileTypeFieldSpecified;
            }
            set {
                this.fileTypeFieldSpecified = value;
            }
        }
        
        public FunCodeType FunCode {
            get {
                return this.funCodeField;
            }
            set {
                this.funCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FunCodeSpecified {
            get {
                return this.funCodeFieldSpecified;
            }
            set {
                this.funCodeFieldSpecified = value;
            }
        }
        
        public string CurrFileCreationDt {
            get {
                return this.currFileCreationDtField;
            }
            set {
                this.currFileCreationDtField = value;
            }
        }
        
        public string FileSize {
            get {
                return this.fileSizeField;
            }
            set {
                this.fileSizeField = value;
            }
        }
        
        public string FileCRC16 {
            get {
                return this.fileCRC16Field;
            }
            set {
                this.fileCRC16Field = value;
            }
        }
        
        public string FBSeq {
            get {
                return this.fBSeqField;
            }
            set {
                this.fBSeqField = value;
            }
        }
        
        public string ReqFBMaxSize {
            get {
                return this.reqFBMaxSizeField;
            }
            set {
                this.reqFBMaxSizeField = value;
            }
        }
        
        public string ReqFileOffset {
            get {
                return this.reqFileOffsetField;
            }
            set {
                this.reqFileOffsetField = value;
            }
        }
        
        public string NextFileDLOffset {
            get {
                return this.nextFileDLOffsetField;
            }
            set {
                this.nextFileDLOffsetField = value;
            }
        }
        
        public string FBData {
            get {
                return this.fBDataField;
            }
            set {
                this.fBDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class TAResponseDetails {
        
        private CommonGrp commonGrpField;

        private TAGrp tAGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public TAGrp TAGrp {
            get {
                return this.tAGrpField;
            }
            set {
                this.tAGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class PrivateLabelResponseDetails {
        
        private CommonGrp commonGrpField;

        private CardGrp cardGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private OfferGrp offerGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public CardGrp CardGrp {
            get {
                return this.cardGrpField;
            }
            set {
                this.cardGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public OfferGrp OfferGrp {
            get {
                return this.offerGrpField;
            }
            set {
                this.offerGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class OfferGrp {
        
        private POSOfferCapType pOSOfferCapField;

        private bool pOSOfferCapFieldSpecified;

        private string offerDescField;

        private string offerResIndField;

        private string offerIDField;

        private string offerProvNameField;

        private string offerAmountField;

        private string receiptCopyField;

        private string varCustRctTxtField;

        private string offerProvIDField;

        private string offerPubIDField;

        private string offerPubNameField;

        public POSOfferCapType POSOfferCap {
            get {
                return this.pOSOfferCapField;
            }
            set {
                this.pOSOfferCapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool POSOfferCapSpecified {
            get {
                return this.pOSOfferCapFieldSpecified;
            }
            set {
                this.pOSOfferCapFieldSpecified = value;
            }
        }
        
        public string OfferDesc {
            get {
                return this.offerDescField;
            }
            set {
                this.offerDescField = value;
            }
        }
        
        public string OfferResInd {
            get {
                return this.offerResIndField;
            }
            set {
                this.offerResIndField = value;
            }
        }
        
        public string OfferID {
            get {
                return this.offerIDField;
            }
            set {
                this.offerIDField = value;
            }
        }
        
        public string OfferProvName {
            get {
                return this.offerProvNameField;
            }
            set {
                this.offerProvNameField = value;
            }
        }
        
        public string OfferAmount {
            get {
                return this.offerAmountField;
            }
            set {
                this.offerAmountField = value;
            }
        }
        
        public string ReceiptCopy {
            get {
                return this.receiptCopyField;
            }
            set {
                this.receiptCopyField = value;
            }
        }
        
        public string VarCustRctTxt {
            get {
                return this.varCustRctTxtField;
            }
            set {
                this.varCustRctTxtField = value;
            }
        }
        
        public string OfferProvID {
            get {
                return this.offerProvIDField;
            }
            set {
                this.offerProvIDField = value;
            }
        }
        
        public string OfferPubID {
            get {
                return this.offerPubIDField;
            }
            set {
                this.offerPubIDField = value;
            }
        }
        
        public string OfferPubName {
            get {
                return this.offerPubNameField;
            }
            set {
                this.offerPubNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class GenPrepaidResponseDetails {
        
        private CommonGrp commonGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private TAGrp tAGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }

        public TAGrp TAGrp
        {
            get
            {
                return this.tAGrpField;
            }
            set
            {
                this.tAGrpField = value;
            }
        }

        public RespGrp RespGrp
        {
            get
            {
                return this.respGrpField;
            }
            set
            {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class PrepaidResponseDetails {
        
        private CommonGrp commonGrpField;

        private CardGrp cardGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private StoredValueGrp storedValueGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public CardGrp CardGrp {
            get {
                return this.cardGrpField;
            }
            set {
                this.cardGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public StoredValueGrp StoredValueGrp {
            get {
                return this.storedValueGrpField;
            }
            set {
                this.storedValueGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class StoredValueGrp {
        
        private EschtblTxnType eschtblTxnField;

        private bool eschtblTxnFieldSpecified;

        private string cardClassField;

        private string cardCostField;

        private string fACodeField;

        public EschtblTxnType EschtblTxn {
            get {
                return this.eschtblTxnField;
            }
            set {
                this.eschtblTxnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EschtblTxnSpecified {
            get {
                return this.eschtblTxnFieldSpecified;
            }
            set {
                this.eschtblTxnFieldSpecified = value;
            }
        }
        
        public string CardClass {
            get {
                return this.cardClassField;
            }
            set {
                this.cardClassField = value;
            }
        }
        
        public string CardCost {
            get {
                return this.cardCostField;
            }
            set {
                this.cardCostField = value;
            }
        }
        
        public string FACode {
            get {
                return this.fACodeField;
            }
            set {
                this.fACodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class EBTResponseDetails {
        
        private CommonGrp commonGrpField;

        private CardGrp cardGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private TAGrp tAGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public CardGrp CardGrp {
            get {
                return this.cardGrpField;
            }
            set {
                this.cardGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public TAGrp TAGrp {
            get {
                return this.tAGrpField;
            }
            set {
                this.tAGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class CheckResponseDetails {
        
        private CommonGrp commonGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class PinlessDebitResponseDetails {
        
        private CommonGrp commonGrpField;

        private BillPayGrp billPayGrpField;

        private CardGrp cardGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private TAGrp tAGrpField;

        private OfferGrp offerGrpField;

        private DebitGrp debitGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public BillPayGrp BillPayGrp {
            get {
                return this.billPayGrpField;
            }
            set {
                this.billPayGrpField = value;
            }
        }
        
        public CardGrp CardGrp {
            get {
                return this.cardGrpField;
            }
            set {
                this.cardGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public TAGrp TAGrp {
            get {
                return this.tAGrpField;
            }
            set {
                this.tAGrpField = value;
            }
        }
        
        public OfferGrp OfferGrp {
            get {
                return this.offerGrpField;
            }
            set {
                this.offerGrpField = value;
            }
        }
        
        public DebitGrp DebitGrp {
            get {
                return this.debitGrpField;
            }
            set {
                this.debitGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class BillPayGrp {
        
        private BillPymtTxnIndType billPymtTxnIndField;

        private bool billPymtTxnIndFieldSpecified;

        private string merchAdviceCodeField;

        public BillPymtTxnIndType BillPymtTxnInd {
            get {
                return this.billPymtTxnIndField;
            }
            set {
                this.billPymtTxnIndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BillPymtTxnIndSpecified {
            get {
                return this.billPymtTxnIndFieldSpecified;
            }
            set {
                this.billPymtTxnIndFieldSpecified = value;
            }
        }
        
        public string MerchAdviceCode {
            get {
                return this.merchAdviceCodeField;
            }
            set {
                this.merchAdviceCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class DebitResponseDetails {
        
        private CommonGrp commonGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private TAGrp tAGrpField;

        private OfferGrp offerGrpField;

        private DebitGrp debitGrpField;

        private RespGrp respGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public TAGrp TAGrp {
            get {
                return this.tAGrpField;
            }
            set {
                this.tAGrpField = value;
            }
        }
        
        public OfferGrp OfferGrp {
            get {
                return this.offerGrpField;
            }
            set {
                this.offerGrpField = value;
            }
        }
        
        public DebitGrp DebitGrp {
            get {
                return this.debitGrpField;
            }
            set {
                this.debitGrpField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class CreditResponseDetails {
        
        private CommonGrp commonGrpField;

        private BillPayGrp billPayGrpField;

        private CardGrp cardGrpField;

        private AddtlAmtGrp[] addtlAmtGrpField;

        private EMVGrp eMVGrpField;

        private TAGrp tAGrpField;

        private OfferGrp offerGrpField;

        private SecrTxnGrp secrTxnGrpField;

        private object itemField;

        private RespGrp respGrpField;

        private OrigAuthGrp origAuthGrpField;

        public CommonGrp CommonGrp {
            get {
                return this.commonGrpField;
            }
            set {
                this.commonGrpField = value;
            }
        }
        
        public BillPayGrp BillPayGrp {
            get {
                return this.billPayGrpField;
            }
            set {
                this.billPayGrpField = value;
            }
        }
        
        public CardGrp CardGrp {
            get {
                return this.cardGrpField;
            }
            set {
                this.cardGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddtlAmtGrp")]
        public AddtlAmtGrp[] AddtlAmtGrp {
            get {
                return this.addtlAmtGrpField;
            }
            set {
                this.addtlAmtGrpField = value;
            }
        }
        
        public EMVGrp EMVGrp {
            get {
                return this.eMVGrpField;
            }
            set {
                this.eMVGrpField = value;
            }
        }
        
        public TAGrp TAGrp {
            get {
                return this.tAGrpField;
            }
            set {
                this.tAGrpField = value;
            }
        }
        
        public OfferGrp OfferGrp {
            get {
                return this.offerGrpField;
            }
            set {
                this.offerGrpField = value;
            }
        }
        
        public SecrTxnGrp SecrTxnGrp {
            get {
                return this.secrTxnGrpField;
            }
            set {
                this.secrTxnGrpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AmexGrp", typeof(AmexGrp))]
        [System.Xml.Serialization.XmlElementAttribute("DSGrp", typeof(DSGrp))]
        [System.Xml.Serialization.XmlElementAttribute("MCGrp", typeof(MCGrp))]
        [System.Xml.Serialization.XmlElementAttribute("VisaGrp", typeof(VisaGrp))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public RespGrp RespGrp {
            get {
                return this.respGrpField;
            }
            set {
                this.respGrpField = value;
            }
        }
        
        public OrigAuthGrp OrigAuthGrp {
            get {
                return this.origAuthGrpField;
            }
            set {
                this.origAuthGrpField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="com/dramemex/Merchant/gmfV2.08")]
    public partial class SecrTxnGrp {
        
        private string visaXIDField;

        private string visaSecrTxnADField;

        private CAVVResultCodeType cAVVResultCodeField;

        private bool cAVVResultCodeFieldSpecified;

        private string amexXIDField;

        private string amexSecrADField;

        private SafekeyType safekeyField;

        private bool safekeyFieldSpecified;

        private UCAFCollectIndType uCAFCollectIndField;

        private bool uCAFCollectIndFieldSpecified;

        private string mCSecrADField;

        public string VisaXID {
            get {
                return this.visaXIDField;
            }
            set {
                this.visaXIDField = value;
            }
        }
        
        public string VisaSecrTxnAD {
            get {
                return this.visaSecrTxnADField;
            }
            set {
                this.visaSecrTxnADField = value;
            }
        }
        
        public CAVVResultCodeType CAVVResultCode {
            get {
                return this.cAVVResultCodeField;
            }
            set {
                this.cAVVResultCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CAVVResultCodeSpecified {
            get {
                return this.cAVVResultCodeFieldSpecified;
            }
            set {
                this.cAVVResultCodeFieldSpecified = value;
            }
        }
        
        public string AmexXID {
            get {
                return this.amexXIDField;
            }
            set {
                this.amexXIDField = value;
            }
        }
        
        public string AmexSecrAD {
            get {
                return this.amexSecrADField;
            }
            set {
                this.amexSecrADField = value;
            }
        }
        
        public SafekeyType Safekey {
            get {
                return this.safekeyField;
            }
            set {
                this.safekeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SafekeySpecified {
            get {
                return this.safekeyFieldSpecified;
            }
            set {
                this.safekeyFieldSpecified = value;
            }
        }
        
        public UCAFCollectIndType UCAFCollectInd {
            get {
                return this.uCAFCollectIndField;
            }
            set {
                this.uCAFCollectIndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UCAFCollectIndSpecified {
            get {
                return this.uCAFCollectIndFieldSpecified;
            }
            set {
                this.uCAFCollectIndFieldSpecified = value;
            }
        }
        
        public string MCSecrAD {
            get {
                return this.mCSecrADField;
            }
            set {
                this.mCSecrADField = value;
            }
        }
    }
}
