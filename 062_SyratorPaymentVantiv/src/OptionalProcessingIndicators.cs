using Syrator.Credit;
using Syrator.Payment.Vantiv.Enums;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Optional processing indicators.
    /// </summary>
    public class OptionalProcessingIndicators
    {
        /// <summary>
        /// Kept so that ToString can derive the card not present indicator from the account type on
        /// every call.
        /// </summary>
        private readonly MerchantAccountType _merchantAccountType;

        /// <summary>
        /// Gets or sets the amex partial approval indicator.
        /// </summary>
        public AmexPartialApprovalIndicator AmexPartialApproval { get; set; }
        /// <summary>
        /// Gets or sets the amex TID indicator.
        /// </summary>
        public bool AmexTid { get; set; }

        /// <summary>
        /// Gets or sets the authorization retrieval reference number indicator.
        /// </summary>
        public bool AuthorizationRetrievalReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the balance inquiry capable indicator.
        /// </summary>
        public bool BalanceInquiryCapable { get; set; }

        /// <summary>
        /// Gets or sets either the MasterCard group 24 indicator.
        /// </summary>
        public bool CanAcceptMasterCardMappingFileGroup24 { get; set; }

        /// <summary>
        /// Gets or sets either the MasterCard group 25 indicator.
        /// </summary>
        public bool CanAcceptMasterCardMappingFileGroup25 { get; set; }

        /// <summary>
        /// Gets or sets either the Visa Spend Qualification Threshold indicator.
        /// </summary>
        public bool CanAcceptVisaSpendQualificationThreshold { get; set; }

        /// <summary>
        /// Gets or sets either the can do paymentAmountDataResponse indicator.
        /// </summary>
        public bool CanPaymentAmountDataResponse { get; set; }

        /// <summary>
        /// Gets or sets the extended host error details indicator.
        /// </summary>
        public bool CanReceiveExtendedHostErrorResponseDetails { get; set; }

        /// <summary>
        /// Gets or sets the can return eCommerce and UCAF indicator..
        /// </summary>
        public bool CanReturnEcommerceAndUcafIndicator { get; set; }

        /// <summary>
        /// Gets or sets the card not present indicator.
        /// </summary>
        public CardNotPresentType CardNotPresentIndicatorType { get; set; }

        /// <summary>
        /// Gets or sets the overall partial approval indicator.
        /// </summary>
        public OverallPartialApprovalIndicator OverallPartialApproval { get; set; }

        /// <summary>
        /// Gets or sets the discover network reference ID.
        /// </summary>
        public bool DiscoverNetworkReferenceID { get; set; }

        /// <summary>
        /// Gets or sets the discover network response codes.
        /// </summary>
        public bool DiscoverNetworkResponseCodes { get; set; }

        /// <summary>
        /// Gets or sets the discover partial approval indicator.
        /// </summary>
        public DiscoverPartialApprovalIndicator DiscoverPartialApproval { get; set; }

        /// <summary>
        /// Gets or sets the gift card PIDN indicator.
        /// </summary>
        public bool GiftCardPIDN { get; set; }

        /// <summary>
        /// Gets or sets the group R010 text message indicator.
        /// </summary>
        public bool GroupR010TextMessage { get; set; }

        /// <summary>
        /// Gets or sets the group R011 signature capture data indicator.
        /// </summary>
        public bool GroupR011SignatureCaptureData { get; set; }

        /// <summary>
        /// Gets or sets the host capture adjustment indicator.
        /// </summary>
        public bool HostCaptureAdjustment { get; set; }

        /// <summary>
        /// Gets or sets the is pinless debit indicator.
        /// </summary>
        public bool IsPinlessDebitIndicator { get; set; }

        /// <summary>
        /// Gets or sets the market specific data indicator.
        /// </summary>
        public bool MarketSpecificData { get; set; }

        /// <summary>
        /// Gets or sets the POS environment indicator.
        /// </summary>
        public PosEnvironmentType PosEnvironmentIndicatorType { get; set; }

        /// <summary>
        /// Gets or sets the request group response for batch release or batch inquiry totals indicator.
        /// </summary>
        public bool RequestGroupResponseForBatchReleaseOrBatchInquiryTotals { get; set; }

        /// <summary>
        /// Gets or sets the request token data indicator.
        /// </summary>
        public bool RequestTokenData { get; set; }

        /// <summary>
        /// Gets or sets the request transaction ID indicator.
        /// </summary>
        public bool RequestTransactionId { get; set; }

        /// <summary>
        /// Gets or sets the visa checkout indicator.
        /// </summary>
        public bool RequestVisaCheckoutIndicator { get; set; }

        /// <summary>
        /// Gets or sets the visa master card partial approval indicator.
        /// </summary>
        public VisaMasterCardPartialApprovalIndicator VisaMasterCardPartialApproval { get; set; }

        /// <summary>
        /// Creates new optional processing indicators for the merchant account type.
        /// </summary>
        public OptionalProcessingIndicators(MerchantAccountType merchantAccountType)
        {
            // These defaults advertise partial approval and a few capabilities. Callers may change
            // any property before ToString.
            _merchantAccountType = merchantAccountType;

            VisaMasterCardPartialApproval = VisaMasterCardPartialApprovalIndicator.PartialApprovalSupported;
            AmexPartialApproval = AmexPartialApprovalIndicator.PartialApprovalSupported;
            // Discover uses the value 2, not 1. The enum's integer value is written straight into
            // the message.
            DiscoverPartialApproval = DiscoverPartialApprovalIndicator.PartialApprovalSupported2;
            OverallPartialApproval = OverallPartialApprovalIndicator.PartialApprovalSupported;
            BalanceInquiryCapable = true;
            HostCaptureAdjustment = true;
            AuthorizationRetrievalReferenceNumber = true;
        }

        /// <summary>
        /// This overwrites PosEnvironmentIndicatorType as a side effect. Any value a caller set is
        /// lost, and the other switch branches are never reached.
        /// </summary>
        private string GetPosEnvironmentIndicator()
        {
            // POS Environment Indicator always returned as N
            PosEnvironmentIndicatorType = PosEnvironmentType.Unknown;

            switch (PosEnvironmentIndicatorType)
            {
                case PosEnvironmentType.CredentialOnFileForVisa:
                    return "C";

                case PosEnvironmentType.FinalAuthorizationForMasterCard:
                    return "F";

                case PosEnvironmentType.PartialShipmentOfMultiShipment:
                    return "H";

                case PosEnvironmentType.ReauthorizationOfMultiShipment:
                    return "J";

                case PosEnvironmentType.NotFinalAuthorizationForMasterCard:
                    return "P";

                case PosEnvironmentType.RecurringTransactionForVisa:
                    return "R";

                case PosEnvironmentType.InstallmentTransactionForVisa:
                    return "I";

                default:
                    return "N";
            }
        }

        /// <summary>
        /// Returns the string version of the optional processing indicators.
        /// </summary>
        /// <returns>The string version of the optional processing indicators.</returns>
        public override string ToString()
        {
            // Field order and width are positional and must not change. Enum fields add one digit
            // each through their int value, and flags add "Y" or "N". For example, the defaults
            // start "G009121NYY...".
            var value = "G009" +                                                      // Group data ID
                        ((int) VisaMasterCardPartialApproval) +                     // Visa Master card partial approval
                        ((int) DiscoverPartialApproval) +                           // Discover partial approval
                        ((int) AmexPartialApproval) +                               // Amex partial approval
                        (AmexTid ? "Y" : "N") +                                     // Amex TID
                        (BalanceInquiryCapable ? "Y" : "N") +                       // Balance Inquiry capable
                        (AuthorizationRetrievalReferenceNumber ? "Y" : "N") +       // Authorization Retrieval Reference Number
                        (GroupR010TextMessage ? "Y" : "N") +                        // Group R010 Text Message
                        (GroupR011SignatureCaptureData ? "Y" : "N") +               // Group R011 Signature Capture Data
                        (DiscoverNetworkReferenceID ? "Y" : "N") +                  // Discover Network Reference ID
                        (MarketSpecificData ? "Y" : "N") +                          // Market Specific Data
                        (GiftCardPIDN ? "Y" : "N") +                                // Gift Card PIDN
                        (HostCaptureAdjustment ? "Y" : "N") +                       // Host Capture Adjustment
                        ((int) OverallPartialApproval) +                            // Overall Partial Approval
                        (DiscoverNetworkResponseCodes ? "Y" : "N") +                // Discover Network Response Codes
                        (CanReceiveExtendedHostErrorResponseDetails ? "Y" : "N") +  // Extended host error details capable
                        (RequestGroupResponseForBatchReleaseOrBatchInquiryTotals ? "Y" : "N") + // Request group response for batch release or batch inquiry totals
                        (CanAcceptMasterCardMappingFileGroup24 ? "Y" : "N") +       // MasterCard Group 24 Capable
                        (CanAcceptMasterCardMappingFileGroup25 ? "Y" : "N") +       // MasterCard Group 25 Capable
                        (CanAcceptVisaSpendQualificationThreshold ? "Y" : "N") +    // Visa Spend Qualification Threshold Capable
                        (IsPinlessDebitIndicator ? "Y" : "N") +                     // Is this a pinless debit transaction?
                        (CanPaymentAmountDataResponse ? "Y" : "N");

            // This replaces any caller-set value on every call. ECommerce accounts write 1 and all
            // other account types write 0, so Mail is never sent from here.
            CardNotPresentIndicatorType = _merchantAccountType == MerchantAccountType.ECommerce ?
                CardNotPresentType.ECommerce : CardNotPresentType.CardPresent;

            value += ((int) CardNotPresentIndicatorType).ToString() +           // Card not present indicator
                     (CanReturnEcommerceAndUcafIndicator ? "Y" : "N") +         // Can return Ecommerce and UCAF filed
                     (RequestTokenData ? "1" : "0") +                           // 1 if they want token data, 0 otherwise
                     (RequestVisaCheckoutIndicator ? "Y" : "N") +               // The request Visa Check out indicator field
                     (RequestTransactionId ? "Y" : "N") +                       // Request transaction ID
                     GetPosEnvironmentIndicator() +                             // POS environment indicator
                     Define.GroupDataGroupSeparator;                            // Group separator

            return value;
        }
    }
}
