/*
 * Base for gift card prepaid requests. The full constructor copies card data into CardGroup and
 * merchant, terminal and amount setup into CommonGroup, computing most values through
 * HelperMethods. Subclasses choose the transaction type and may set more fields, such as
 * AdditionalAmountsGroup, before UpdateInternal is called. UpdateInternal converts all five groups
 * into one PrepaidRequestDetails and makes it the message item.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    #region

    using System;
    using Credit;
    using Payment.DrameMex;
    using Payment.DrameMex.Groups;
    using Payment.DrameMex.Requests;

    #endregion

    public abstract class PrepaidRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly AlternateMerchantNameAndAddressGroup _alternateMerchantNameAndAddressGroup = new AlternateMerchantNameAndAddressGroup();
        private readonly CardGroup _cardGroup = new CardGroup();

        /// <summary>
        /// Filled by UpdateInternal; the same instance is reused across calls.
        /// </summary>
        private readonly PrepaidRequestDetails _prepaidReq = new PrepaidRequestDetails();

        private readonly StoredValueGroup _storedValueGroup = new StoredValueGroup();

        /// <summary>
        /// Set only by the full constructor and exposed through the internal Amount and Card
        /// properties.
        /// </summary>
        private readonly decimal _amount;
        private readonly IGiftCard _card;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every group blank, the amount at zero and the card null, so callers must fill the
        /// groups themselves.
        /// </summary>
        protected PrepaidRequest()
        {
        }

        /// <summary>
        /// The card must not be null because its track, number and expiry fields are read directly.
        /// </summary>
        protected PrepaidRequest(
            TxnTypeType transactionType, IGiftCard card, decimal amount, string invoiceNumber, int terminalId,
            short terminalTransactionNumber, MerchantAccountType merchantAccountType,
            DrameMexConnectionProperties connectionProperties)
            : base(true, invoiceNumber, terminalId, terminalTransactionNumber, merchantAccountType, connectionProperties)
        {
            _amount = amount;
            _card = card;
            EmbossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            // Card presence decides the POS condition and entry mode computed further down.
            IsCardPresent = HelperMethods.IsCardPresent(card);

            // Track 2 takes priority; Track 1 is sent only when Track 2 is null or empty, and with
            // neither present only the account number identifies the card.
            if (!String.IsNullOrEmpty(card.Track2))
                CardGroup.Track2Data = card.Track2;

            else if (!String.IsNullOrEmpty(card.Track1))
                CardGroup.Track1Data = card.Track1;

            // Account number and expiry are copied whatever track data was found.
            CardGroup.AccountNumber = card.Number;
            CardGroup.CardExpiryDate = card.Expiration;
            CardGroup.IsGiftCard = true;
            // The security code is always sent as an empty string.
            CardGroup.CCVData = "";

            CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(
                merchantAccountType, connectionProperties);
            CommonGroup.Amount = amount;
            CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, connectionProperties);
            CommonGroup.InvoiceNumber = invoiceNumber;
            CommonGroup.LocalTransactionDateTime = Time;
            CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(
                merchantAccountType, connectionProperties);
            CommonGroup.MerchantId = HelperMethods.GetMerchantId(
                merchantAccountType, connectionProperties);
            CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(IsCardPresent, merchantAccountType);
            CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(IsCardPresent, merchantAccountType);
            CommonGroup.PosTerminalId = terminalId;
            CommonGroup.PymtType = PymtTypeType.Gift;
            // The STAN is derived from the terminal id and the terminal's transaction number, so
            // reusing a transaction number on one terminal yields the same STAN.
            CommonGroup.Stan = HelperMethods.GetStan(terminalId, terminalTransactionNumber);
            CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, connectionProperties);
            CommonGroup.TerminalTransactionNumber = terminalTransactionNumber;
            CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            CommonGroup.TppId = "YOUR_TPP_ID";
            // The type comes from the subclass, for example PreAuthOnly for BalanceLockRequest and
            // Redemption for RedemptionUnlockRequest.
            CommonGroup.TxnType = transactionType;
        }

        #endregion

        #region Properties

        public AlternateMerchantNameAndAddressGroup AlternateMerchantNameAndAddressGroup
        {
            get
            {
                return _alternateMerchantNameAndAddressGroup;
            }
        }

        public AdditionalAmountsGroup AdditionalAmountsGroup
        {
            get
            {
                return _additionalAmountsGroup;
            }
        }

        internal decimal Amount
        {
            get
            {
                return _amount;
            }
        }

        internal IGiftCard Card
        {
            get
            {
                return _card;
            }
        }

        public CardGroup CardGroup
        {
            get
            {
                return _cardGroup;
            }
        }

        public CommonGroup CommonGroup
        {
            get
            {
                return _commonGroup;
            }
        }

        public StoredValueGroup StoredValueGroup
        {
            get
            {
                return _storedValueGroup;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Unlike GiftReversalRequest, the additional amounts structure is always wrapped in a
        /// one-element array, even when the group produces null.
        /// </summary>
        public override void UpdateInternal()
        {
            _prepaidReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _prepaidReq.CardGrp = _cardGroup.GetDrameMexStructure();
            _prepaidReq.AddtlAmtGrp = new[] { _additionalAmountsGroup.GetDrameMexStructure() };
            _prepaidReq.AltMerchNameAndAddrGrp = _alternateMerchantNameAndAddressGroup.GetDrameMexStructure();
            _prepaidReq.StoredValueGrp = _storedValueGroup.GetDrameMexStructure();

            // Makes the assembled prepaid details the message body.
            _gmfMsgVar.Item = _prepaidReq;
        }

        #endregion
    }
}
