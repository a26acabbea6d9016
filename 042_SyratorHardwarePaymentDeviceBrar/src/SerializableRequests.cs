/*
 * Defines the XML shapes exchanged with the payment device: request objects that are written out
 * and response objects that are read back, each with an attribute naming its root element. Every
 * card transaction request shares BraraVoTransRequest, and its subclasses differ only in the
 * transaction type code they carry. GetAuxiliaryFields then adds a fixed block of extra elements
 * just before the closing TransRequest tag of the serialized text. Amounts reach the nested
 * TransAmountDetails through write-only, XML-ignored setters that round or format them first.
 * BraraVoTransResponse reads its ResponseCode and ResponseText from the nested
 * TransDetailsData/TransDetailData path.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    #region End of Day
    [XmlRoot("GetUserInputRequest")]
    public class BraraVoGetUserInputRequest : BraraVoBaseRequest
    {
        public string ADSDKSpecVer { get; set; }

        /// <summary>
        /// The getter always returns 1 and the setter discards its input, so the written value
        /// never changes and any assigned or parsed value is lost. XmlSerializer writes only public
        /// properties that have both accessors, which is why the setter exists at all.
        /// </summary>
        public int AllowCancel { get { return 1; } set { } }

        public string ButtonText1 { get; set; }

        public string ButtonText2 { get; set; }

        public string ButtonText3 { get; set; }

        /// <summary>
        /// Fixed at 0 in the same way as AllowCancel.
        /// </summary>
        public int Format { get { return 0; } set { } }

        public string HeaderText { get; set; }

        /// <summary>
        /// Declared as bytes, so each limit ranges from 0 to 255.
        /// </summary>
        public byte MaxInputLimit { get; set; }

        public byte MinInputLimit { get; set; }

        public string MessageLine1 { get; set; }

        public string MessageLine2 { get; set; }

        public int ScreenTimeOut { get; set; }

        public int SessionId { get; set; }

        public int Type { get; set; }
    }
    #endregion

    [XmlRoot("TransRequest")]
    public class BraraVoGiftCardCashOutRequest : BraraVoTransRequest
    {
        /// <summary>
        /// Hides the base TransactionType field ("01"). Code holding this object as
        /// BraraVoTransRequest reads the base field, not this one.
        /// </summary>
        public string TransactionType = "21";
    }

    [XmlRoot("TransRequest")]
    public class BraraVoGiftCardCheckBalanceRequest : BraraVoTransRequest
    {
        /// <summary>
        /// Hides the base value in the same way as the cash-out request above. The issue, reload,
        /// refund and void requests do the same with their own codes.
        /// </summary>
        public string TransactionType = "12";
    }

    [XmlRoot("TransRequest")]
    public class BraraVoGiftCardIssueRequest : BraraVoTransRequest
    {
        public string TransactionType = "17";
    }

    [XmlRoot("TransRequest")]
    public class BraraVoGiftCardReloadRequest : BraraVoTransRequest
    {
        public string TransactionType = "16";
    }

    #region Initialization
    [XmlRoot("InitAdsdkRequest")]
    public class BraraVoInitializationRequest : BraraVoBaseRequest
    {
        public string ConfigFilePath { get; set; }
    }
    #endregion

    [XmlRoot("TransRequest")]
    public class BraraVoRefundRequest : BraraVoTransRequest
    {
        public string TransactionType = "02";
    }

    #region Transactions
    /// <summary>
    /// The default TransactionType here is "01", and the subclasses only swap in their own code.
    /// </summary>
    [XmlRoot("TransRequest")]
    public class BraraVoTransRequest : BraraVoBaseRequest
    {
        public string CardPresent = "Y";
        public string PurchaserPresent = "Y";
        public string EntrySource { get; set; }
        /// <summary>
        /// Read from the local clock each time it is read, as month, day and four-digit year with
        /// no separators. The empty setter discards incoming values, so deserialization cannot
        /// override it.
        /// </summary>
        public string TransactionDate { get { return System.DateTime.Now.ToString("MMddyyyy", System.Globalization.CultureInfo.InvariantCulture); } set { } }

        /// <summary>
        /// Hour in 24-hour form, then minutes and seconds, read from the clock separately from
        /// TransactionDate.
        /// </summary>
        public string TransactionTime { get { return System.DateTime.Now.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture); } set { } }

        public TransAmountDetails TransAmountDetails
        {
            get
            {
                // Created on first read, so the write-only setters below and serialization never
                // see null. Assigning null makes the next read create a fresh, zeroed instance.
                _transAmountDetails = _transAmountDetails ?? new TransAmountDetails();
                return _transAmountDetails;
            }
            set
            {
                _transAmountDetails = value;
            }
        }
        private TransAmountDetails _transAmountDetails;

        /// <summary>
        /// Multiplying by 1.00m gives the value at least two decimal places of scale, and Round
        /// then cuts it to exactly two using banker's rounding. For example, 10 becomes 10.00 and
        /// 12.345 becomes 12.34. Tax and tip below follow the same steps.
        /// </summary>
        [XmlIgnore]
        public decimal TransAmountDetails_ProductTotalAmount { set { this.TransAmountDetails.ProductTotalAmount = decimal.Round(value * 1.00m, 2); } }

        [XmlIgnore]
        public decimal TransAmountDetails_TaxAmount { set { this.TransAmountDetails.TaxAmount = decimal.Round(value * 1.00m, 2); } }

        [XmlIgnore]
        public decimal TransAmountDetails_TipAmount { set { this.TransAmountDetails.TipAmount = decimal.Round(value * 1.00m, 2); } }

        /// <summary>
        /// The formatted value is sent twice, joined by a tilde: 25.5 becomes "25.50~25.50".
        /// The invariant culture is used, so the decimal separator is always a period.
        /// </summary>
        [XmlIgnore]
        public decimal TransAmountDetails_TransactionTotal { set { string stringValue = value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); this.TransAmountDetails.TransactionTotal = stringValue + "~" + stringValue; } }

        /// <summary>
        /// Formatted to two places with a period, like the transaction total, but sent only once:
        /// 7.5 becomes "7.50".
        /// </summary>
        [XmlIgnore]
        public decimal TransAmountDetails_EBTAmount { set { string stringValue = value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); this.TransAmountDetails.EBTAmount = stringValue; } }

        public string ReferenceNumber;
        public string KeyedEntryAVSFlag = "N";
        public string GiftPurchaseAuthIndicator = "N";
        public string EnableNFCReader = "Y";
        public int ProcessingMode;
        public int ProcessCardFlag = 1;
        public string TransactionType = "01";
        public string TaxExemptFlag = "N";
        public string LanguageIndicator = "00";
        public string CurrencyCode = "840";
        public string OrigTransactionIdentifier;
        public string OrigGaldeNoTicketNum;
        public string Reserved2;

        public override string GetAuxiliaryFields(string origXML)
        {
            // Removes every closing TransRequest tag so that the fixed elements below land inside
            // the root, and the literal then closes the root once. If the input had no closing
            // tag, the result still ends with one.
            origXML = origXML.Replace("</TransRequest>", "");
            // Each appended element is a constant, whatever values have been set on this object.
            return origXML + @"    
<TipEligible>1</TipEligible>
<AmountNoBar>1</AmountNoBar>
<CustomerIdentifier></CustomerIdentifier>
<EcommerceIndicator>N</EcommerceIndicator>
<GiftCardList>
    <GiftCard>
        <GiftCardNumber></GiftCardNumber>
        <Track2Data></Track2Data>
        <Amount></Amount>
    </GiftCard>
</GiftCardList>
<StoreCardFlag>0</StoreCardFlag>
<GaldeNoTicketNum></GaldeNoTicketNum>
<ShowResponse>3</ShowResponse>
<ClerkID>111</ClerkID>
<BatchNumber></BatchNumber>
<AllowknukleBuster>0</AllowknukleBuster>
<SignatureFlag>N</SignatureFlag>
<IsTokenizedTransaction>0</IsTokenizedTransaction>
<PartialAllowed>1</PartialAllowed></TransRequest>";
        }

        public string CardNumber;

        public string CardType;

        /// <summary>
        /// Excluded from the XML and kept only for use in code.
        /// </summary>
        [XmlIgnore]
        public PaymentType? PaymentType;
        
        [DataMember(EmitDefaultValue = false)]
        public string CardToken;
    }

    /// <summary>
    /// CashOut(21), CheckBalance(12), Issue Continuous(17), Reload(16)
    /// </summary>
    [XmlRoot("TransResponse")]
    public class BraraVoTransResponse : BraraVoBaseResponse
    {
        public TransDetailsData TransDetailsData;

        /// <summary>
        /// Each step of the path is null-checked, so a reply missing either nested element gives an
        /// empty string rather than null.
        /// </summary>
        public override string ResponseCode => this.TransDetailsData?.TransDetailData?.ResponseCode ?? "";

        public override string ResponseText => this.TransDetailsData?.TransDetailData?.TransactionResponseText ?? "";

        public string BatchNumber;
    }

    /// <summary>
    /// Holds the amounts nested under TransAmountDetails in a request. The decimal defaults carry
    /// two places of scale, so an amount that is never set holds 0.00.
    /// </summary>
    public class TransAmountDetails
    {
        public decimal ProductTotalAmount = 0.00m;
        public decimal TaxAmount = 0.00m;
        public decimal TipAmount = 0.00m;
        /// <summary>
        /// Set to two tilde-joined copies by TransAmountDetails_TransactionTotal.
        /// </summary>
        public string TransactionTotal;
        public string EBTAmount { get; set; }
        public string CardType { get; set; }
    }

    /// <summary>
    /// Response TransDetailData
    /// </summary>
    public class TransDetailsData
    {
        public TransDetailData TransDetailData;
    }

    public class TransDetailData
    {
        public LoyaltyInfo LoyaltyInfo;
        public string CardNumber;
        public string CardType;
        public string TransactionTypeCode;
        public string CardEntryMode;
        public string TransactionAmount;
        public string TipAmount;
        public string TransactionIdentifier;
        public string ResponseCode;
        public string TransactionResponseText;
        public string ApprovalCode;
        public string BalanceAmount;
        public string TransactionSequenceNumber;
        public string CardExpiryDate;
        public string CustomerName;
        public string CustomerTokenNumber;
        public string SignatureReceiptFlag;
        public string PartialApprovedFlag;
        public string EMVFlag;
        public string EMVData;
        public string VoidData;
        public string ReferralNUM;
        public string ReferralDialInformation;
        public string OpenToPayCash;
        public string OpenToBuy;
        public string ProcessorResponseCode;
        public string GiftCardTypePassCode;
        public string ProcessorMerchantId;
        public string ForcedComplianceCode;
        public string CardIdentifier;
        public string TransactionToken;
        public string ReceiptToken;
        public string CorpCardToken;
        public string EcomToken;
        public string EcomResponseCode;
        public string EcomResponseText;
        public string CRMToken;
        public string ProcessorToken;
        public string CashbackAmount;
        public string EMVDataInTLVFormat;
        public string Reserved1;
        public string Reserved2;
        public string LanguageIndicator;
        public string TotalApprovedAmount;
        public string FallbackIndicator;
        public string TELBEDOR_PROCESSOR_ID;
        public string EBTType;

    }

    public class LoyaltyInfo
    {
        public string Usepoints;
        public string BalancePoint;
        public string Expiry;
        public string LoyaltyLevel;
    }

    [XmlRoot("TransRequest")]
    public class BraraVoVoidRequest : BraraVoTransRequest
    {
        public string TransactionType = "06";
    }
    #endregion
}
