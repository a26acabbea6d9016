namespace Pos.Windows.Ordering.Resources {
    /// <summary>
    ///   The strings of UserMessages.resx beside this file, looked up for the current UI culture.
    /// </summary>
    public class UserMessages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UserMessages() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Windows.Ordering.Resources.UserMessages", typeof(UserMessages).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AcceptTransfer {
            get {
                return ResourceManager.GetString("AcceptTransfer", resourceCulture);
            }
        }

        public static string AccountNotFound {
            get {
                return ResourceManager.GetString("AccountNotFound", resourceCulture);
            }
        }

        public static string AddressRequired {
            get {
                return ResourceManager.GetString("AddressRequired", resourceCulture);
            }
        }

        public static string AddressTypeRequired {
            get {
                return ResourceManager.GetString("AddressTypeRequired", resourceCulture);
            }
        }

        public static string AdjustPaymentOnClosedOrder {
            get {
                return ResourceManager.GetString("AdjustPaymentOnClosedOrder", resourceCulture);
            }
        }

        public static string AllCombosMustBeCompletedToContinue {
            get {
                return ResourceManager.GetString("AllCombosMustBeCompletedToContinue", resourceCulture);
            }
        }

        public static string AllSentItemsHaveBeenSuccessfullyReprioritized {
            get {
                return ResourceManager.GetString("AllSentItemsHaveBeenSuccessfullyReprioritized", resourceCulture);
            }
        }

        public static string AllowedPerOrder {
            get {
                return ResourceManager.GetString("AllowedPerOrder", resourceCulture);
            }
        }

        public static string AlreadyAssigned {
            get {
                return ResourceManager.GetString("AlreadyAssigned", resourceCulture);
            }
        }

        public static string AlreadyLoggedIn {
            get {
                return ResourceManager.GetString("AlreadyLoggedIn", resourceCulture);
            }
        }

        public static string AlreadyReducedByDiscount {
            get {
                return ResourceManager.GetString("AlreadyReducedByDiscount", resourceCulture);
            }
        }

        public static string AlreadyVoided {
            get {
                return ResourceManager.GetString("AlreadyVoided", resourceCulture);
            }
        }

        public static string AmountAdjustedTo {
            get {
                return ResourceManager.GetString("AmountAdjustedTo", resourceCulture);
            }
        }

        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }

        public static string AppliedLoyaltyRewardsTitle {
            get {
                return ResourceManager.GetString("AppliedLoyaltyRewardsTitle", resourceCulture);
            }
        }

        public static string ApplyDepositToClosedOrder {
            get {
                return ResourceManager.GetString("ApplyDepositToClosedOrder", resourceCulture);
            }
        }

        public static string ApplyDepositToFutureOrders {
            get {
                return ResourceManager.GetString("ApplyDepositToFutureOrders", resourceCulture);
            }
        }

        public static string ApproverIsCurrentlyOnBreak {
            get {
                return ResourceManager.GetString("ApproverIsCurrentlyOnBreak", resourceCulture);
            }
        }

        public static string ApproverNotClockedIn {
            get {
                return ResourceManager.GetString("ApproverNotClockedIn", resourceCulture);
            }
        }

        public static string BehaviorNoLongerSupported {
            get {
                return ResourceManager.GetString("BehaviorNoLongerSupported", resourceCulture);
            }
        }

        public static string BehaviorNotSupported {
            get {
                return ResourceManager.GetString("BehaviorNotSupported", resourceCulture);
            }
        }

        public static string BehaviorNotSupportedByTerminalType {
            get {
                return ResourceManager.GetString("BehaviorNotSupportedByTerminalType", resourceCulture);
            }
        }

        public static string BehaviorNotSupportedInContext {
            get {
                return ResourceManager.GetString("BehaviorNotSupportedInContext", resourceCulture);
            }
        }

        public static string BehaviorOnlyValidWithSyratorLoyalty {
            get {
                return ResourceManager.GetString("BehaviorOnlyValidWithSyratorLoyalty", resourceCulture);
            }
        }

        public static string BelongsTo {
            get {
                return ResourceManager.GetString("BelongsTo", resourceCulture);
            }
        }

        public static string BirthdayRequired {
            get {
                return ResourceManager.GetString("BirthdayRequired", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CannotAddCardToClosedParty {
            get {
                return ResourceManager.GetString("CannotAddCardToClosedParty", resourceCulture);
            }
        }

        public static string CannotAddItemsToCancelledFutureOrder {
            get {
                return ResourceManager.GetString("CannotAddItemsToCancelledFutureOrder", resourceCulture);
            }
        }

        public static string CannotAddMoreItemThanMaxToOrder {
            get {
                return ResourceManager.GetString("CannotAddMoreItemThanMaxToOrder", resourceCulture);
            }
        }

        public static string CannotAddUpdateItemNoteOnClosedOrder {
            get {
                return ResourceManager.GetString("CannotAddUpdateItemNoteOnClosedOrder", resourceCulture);
            }
        }

        public static string CannotAdjustPayment {
            get {
                return ResourceManager.GetString("CannotAdjustPayment", resourceCulture);
            }
        }

        public static string CannotAdjustPriorDeposit {
            get {
                return ResourceManager.GetString("CannotAdjustPriorDeposit", resourceCulture);
            }
        }

        public static string CannotAdjustRefundPayment {
            get {
                return ResourceManager.GetString("CannotAdjustRefundPayment", resourceCulture);
            }
        }

        public static string CannotApplyDiscountToClosedOrder {
            get {
                return ResourceManager.GetString("CannotApplyDiscountToClosedOrder", resourceCulture);
            }
        }

        public static string CannotApplyLoyaltyDiscount {
            get {
                return ResourceManager.GetString("CannotApplyLoyaltyDiscount", resourceCulture);
            }
        }

        public static string CannotApplyNewPriceDiscount {
            get {
                return ResourceManager.GetString("CannotApplyNewPriceDiscount", resourceCulture);
            }
        }

        public static string CannotApplyPaymentDevicePaymentToTrainingOrder {
            get {
                return ResourceManager.GetString("CannotApplyPaymentDevicePaymentToTrainingOrder", resourceCulture);
            }
        }

        public static string CannotApplyPaymentToClosedOrder {
            get {
                return ResourceManager.GetString("CannotApplyPaymentToClosedOrder", resourceCulture);
            }
        }

        public static string CannotApplyPaymentToRefundOrder {
            get {
                return ResourceManager.GetString("CannotApplyPaymentToRefundOrder", resourceCulture);
            }
        }

        public static string CannotBeEmpty {
            get {
                return ResourceManager.GetString("CannotBeEmpty", resourceCulture);
            }
        }

        public static string CannotChangeNameOfClosedOrder {
            get {
                return ResourceManager.GetString("CannotChangeNameOfClosedOrder", resourceCulture);
            }
        }

        public static string CannotChangeSeatForSentItems {
            get {
                return ResourceManager.GetString("CannotChangeSeatForSentItems", resourceCulture);
            }
        }

        public static string CannotClaimOCDWithoutOpenOrder {
            get {
                return ResourceManager.GetString("CannotClaimOCDWithoutOpenOrder", resourceCulture);
            }
        }

        public static string CannotCloseFutureOrder {
            get {
                return ResourceManager.GetString("CannotCloseFutureOrder", resourceCulture);
            }
        }

        public static string CannotCloseNewOrder {
            get {
                return ResourceManager.GetString("CannotCloseNewOrder", resourceCulture);
            }
        }

        public static string CannotCloseOrderWithHeldItems {
            get {
                return ResourceManager.GetString("CannotCloseOrderWithHeldItems", resourceCulture);
            }
        }

        public static string CannotDeleteDepositRefund {
            get {
                return ResourceManager.GetString("CannotDeleteDepositRefund", resourceCulture);
            }
        }

        public static string CannotDeleteNonCashAdjustmentSurcharge {
            get {
                return ResourceManager.GetString("CannotDeleteNonCashAdjustmentSurcharge", resourceCulture);
            }
        }

        public static string CannotDeletePromotion {
            get {
                return ResourceManager.GetString("CannotDeletePromotion", resourceCulture);
            }
        }

        public static string CannotEditClosedOrder {
            get {
                return ResourceManager.GetString("CannotEditClosedOrder", resourceCulture);
            }
        }

        public static string CannotEditSplitItems {
            get {
                return ResourceManager.GetString("CannotEditSplitItems", resourceCulture);
            }
        }

        public static string CannotEditVoidedItems {
            get {
                return ResourceManager.GetString("CannotEditVoidedItems", resourceCulture);
            }
        }

        public static string CannotModifyClosedOrder {
            get {
                return ResourceManager.GetString("CannotModifyClosedOrder", resourceCulture);
            }
        }

        public static string CannotModifyGiftCard {
            get {
                return ResourceManager.GetString("CannotModifyGiftCard", resourceCulture);
            }
        }

        public static string CannotModifySentItems {
            get {
                return ResourceManager.GetString("CannotModifySentItems", resourceCulture);
            }
        }

        public static string CannotOrderZeroQuantity {
            get {
                return ResourceManager.GetString("CannotOrderZeroQuantity", resourceCulture);
            }
        }

        public static string CannotProcessCashTransactions {
            get {
                return ResourceManager.GetString("CannotProcessCashTransactions", resourceCulture);
            }
        }

        public static string CannotRedeemRewardsForRefunds {
            get {
                return ResourceManager.GetString("CannotRedeemRewardsForRefunds", resourceCulture);
            }
        }

        public static string CannotRemoveDeletedPayments {
            get {
                return ResourceManager.GetString("CannotRemoveDeletedPayments", resourceCulture);
            }
        }

        public static string CannotRemovePaymentsFromClosedOrder {
            get {
                return ResourceManager.GetString("CannotRemovePaymentsFromClosedOrder", resourceCulture);
            }
        }

        public static string CannotRepeatComponentItems {
            get {
                return ResourceManager.GetString("CannotRepeatComponentItems", resourceCulture);
            }
        }

        public static string CannotRepeatDeletedPayments {
            get {
                return ResourceManager.GetString("CannotRepeatDeletedPayments", resourceCulture);
            }
        }

        public static string CannotRepeatItemsOnClosedOrder {
            get {
                return ResourceManager.GetString("CannotRepeatItemsOnClosedOrder", resourceCulture);
            }
        }

        public static string CannotRepeatItemsSoldByWeight {
            get {
                return ResourceManager.GetString("CannotRepeatItemsSoldByWeight", resourceCulture);
            }
        }

        public static string CannotRepeatPaymentsFromClosedOrder {
            get {
                return ResourceManager.GetString("CannotRepeatPaymentsFromClosedOrder", resourceCulture);
            }
        }

        public static string CannotRepeatSystemAppliedCombo {
            get {
                return ResourceManager.GetString("CannotRepeatSystemAppliedCombo", resourceCulture);
            }
        }

        public static string CannotSendClosedOrder {
            get {
                return ResourceManager.GetString("CannotSendClosedOrder", resourceCulture);
            }
        }

        public static string CannotSendClosedParty {
            get {
                return ResourceManager.GetString("CannotSendClosedParty", resourceCulture);
            }
        }

        public static string CannotSendFutureOrdersBeingEdited {
            get {
                return ResourceManager.GetString("CannotSendFutureOrdersBeingEdited", resourceCulture);
            }
        }

        public static string CannotSendReceiptForEmptyOrders {
            get {
                return ResourceManager.GetString("CannotSendReceiptForEmptyOrders", resourceCulture);
            }
        }

        public static string CannotSendReceiptsForFutureOrders {
            get {
                return ResourceManager.GetString("CannotSendReceiptsForFutureOrders", resourceCulture);
            }
        }

        public static string CannotSubstituteItemsNotPartOfCombo {
            get {
                return ResourceManager.GetString("CannotSubstituteItemsNotPartOfCombo", resourceCulture);
            }
        }

        public static string CannotSubstituteSentItems {
            get {
                return ResourceManager.GetString("CannotSubstituteSentItems", resourceCulture);
            }
        }

        public static string CantApplyAutomaticCombo {
            get {
                return ResourceManager.GetString("CantApplyAutomaticCombo", resourceCulture);
            }
        }

        public static string CantLoginWithCard {
            get {
                return ResourceManager.GetString("CantLoginWithCard", resourceCulture);
            }
        }

        public static string CantLoginWithFinger {
            get {
                return ResourceManager.GetString("CantLoginWithFinger", resourceCulture);
            }
        }

        public static string CantLoginWithPIN {
            get {
                return ResourceManager.GetString("CantLoginWithPIN", resourceCulture);
            }
        }

        public static string CantSaveFutureOrderWithNoItems {
            get {
                return ResourceManager.GetString("CantSaveFutureOrderWithNoItems", resourceCulture);
            }
        }

        public static string CardAlreadyAssigned {
            get {
                return ResourceManager.GetString("CardAlreadyAssigned", resourceCulture);
            }
        }

        public static string CardAssignedToAnotherCustomer {
            get {
                return ResourceManager.GetString("CardAssignedToAnotherCustomer", resourceCulture);
            }
        }

        public static string CardAssignedToAnotherMember {
            get {
                return ResourceManager.GetString("CardAssignedToAnotherMember", resourceCulture);
            }
        }

        public static string CardExpired {
            get {
                return ResourceManager.GetString("CardExpired", resourceCulture);
            }
        }

        public static string CardNotEnrolled {
            get {
                return ResourceManager.GetString("CardNotEnrolled", resourceCulture);
            }
        }

        public static string CardNumberRequired {
            get {
                return ResourceManager.GetString("CardNumberRequired", resourceCulture);
            }
        }

        public static string CardTypeRequired {
            get {
                return ResourceManager.GetString("CardTypeRequired", resourceCulture);
            }
        }

        public static string CashDrawerIsNotValid {
            get {
                return ResourceManager.GetString("CashDrawerIsNotValid", resourceCulture);
            }
        }

        public static string CashDrawerNotAssignedToCurrentUser {
            get {
                return ResourceManager.GetString("CashDrawerNotAssignedToCurrentUser", resourceCulture);
            }
        }

        public static string ChangeKitchenloadBalancingDefaultOverrideLabel {
            get {
                return ResourceManager.GetString("ChangeKitchenloadBalancingDefaultOverrideLabel", resourceCulture);
            }
        }

        public static string ChangeKitchenloadBalancingErrorMessage {
            get {
                return ResourceManager.GetString("ChangeKitchenloadBalancingErrorMessage", resourceCulture);
            }
        }

        public static string ChangeKitchenloadBalancingOverridePromptTitle {
            get {
                return ResourceManager.GetString("ChangeKitchenloadBalancingOverridePromptTitle", resourceCulture);
            }
        }

        public static string ChangeKitchenloadBalancingQueuePromptTitle {
            get {
                return ResourceManager.GetString("ChangeKitchenloadBalancingQueuePromptTitle", resourceCulture);
            }
        }

        public static string Characters {
            get {
                return ResourceManager.GetString("Characters", resourceCulture);
            }
        }

        public static string CharityAllowedPerOrder {
            get {
                return ResourceManager.GetString("CharityAllowedPerOrder", resourceCulture);
            }
        }

        public static string CharityInactive {
            get {
                return ResourceManager.GetString("CharityInactive", resourceCulture);
            }
        }

        public static string CharityInvalidDate {
            get {
                return ResourceManager.GetString("CharityInvalidDate", resourceCulture);
            }
        }

        public static string CharityInvalidDay {
            get {
                return ResourceManager.GetString("CharityInvalidDay", resourceCulture);
            }
        }

        public static string CharityInvalidTime {
            get {
                return ResourceManager.GetString("CharityInvalidTime", resourceCulture);
            }
        }

        public static string CheckedOutTill {
            get {
                return ResourceManager.GetString("CheckedOutTill", resourceCulture);
            }
        }

        public static string CheckedOutTills {
            get {
                return ResourceManager.GetString("CheckedOutTills", resourceCulture);
            }
        }

        public static string ClearClosedOrder {
            get {
                return ResourceManager.GetString("ClearClosedOrder", resourceCulture);
            }
        }

        public static string ClearCustomerOnClosedOrder {
            get {
                return ResourceManager.GetString("ClearCustomerOnClosedOrder", resourceCulture);
            }
        }

        public static string ClearItemsOnClosedOrder {
            get {
                return ResourceManager.GetString("ClearItemsOnClosedOrder", resourceCulture);
            }
        }

        public static string ClearNoteOnClosedOrder {
            get {
                return ResourceManager.GetString("ClearNoteOnClosedOrder", resourceCulture);
            }
        }

        public static string CloseCashDrawer {
            get {
                return ResourceManager.GetString("CloseCashDrawer", resourceCulture);
            }
        }

        public static string ColumnOfError {
            get {
                return ResourceManager.GetString("ColumnOfError", resourceCulture);
            }
        }

        public static string ComboComponentNotAllowSubstitutions {
            get {
                return ResourceManager.GetString("ComboComponentNotAllowSubstitutions", resourceCulture);
            }
        }

        public static string ComboComponentNotFound {
            get {
                return ResourceManager.GetString("ComboComponentNotFound", resourceCulture);
            }
        }

        public static string ConfirmDeleteStoredPayment {
            get {
                return ResourceManager.GetString("ConfirmDeleteStoredPayment", resourceCulture);
            }
        }

        public static string ContactingPrepaidItemProcessor {
            get {
                return ResourceManager.GetString("ContactingPrepaidItemProcessor", resourceCulture);
            }
        }

        public static string ContactingTokenizationProvider {
            get {
                return ResourceManager.GetString("ContactingTokenizationProvider", resourceCulture);
            }
        }

        public static string ContinuePrompt {
            get {
                return ResourceManager.GetString("ContinuePrompt", resourceCulture);
            }
        }

        public static string CouldNotBeFound {
            get {
                return ResourceManager.GetString("CouldNotBeFound", resourceCulture);
            }
        }

        public static string CouldNotFindPanel {
            get {
                return ResourceManager.GetString("CouldNotFindPanel", resourceCulture);
            }
        }

        public static string CreditCardAuthorizationRequired {
            get {
                return ResourceManager.GetString("CreditCardAuthorizationRequired", resourceCulture);
            }
        }

        public static string CreditCardNotValid {
            get {
                return ResourceManager.GetString("CreditCardNotValid", resourceCulture);
            }
        }

        public static string CreditCardsDepositsCanBeRepeated {
            get {
                return ResourceManager.GetString("CreditCardsDepositsCanBeRepeated", resourceCulture);
            }
        }

        public static string CurrentUserNotClockedIn {
            get {
                return ResourceManager.GetString("CurrentUserNotClockedIn", resourceCulture);
            }
        }

        public static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }

        public static string CustomerAddressSelectionRequired {
            get {
                return ResourceManager.GetString("CustomerAddressSelectionRequired", resourceCulture);
            }
        }

        public static string CustomerIsAssigned {
            get {
                return ResourceManager.GetString("CustomerIsAssigned", resourceCulture);
            }
        }

        public static string CustomerLookupNotAvailableOffline {
            get {
                return ResourceManager.GetString("CustomerLookupNotAvailableOffline", resourceCulture);
            }
        }

        public static string CustomerNoAddressOnFile {
            get {
                return ResourceManager.GetString("CustomerNoAddressOnFile", resourceCulture);
            }
        }

        public static string CustomerNoPhoneNumberOnFile {
            get {
                return ResourceManager.GetString("CustomerNoPhoneNumberOnFile", resourceCulture);
            }
        }

        public static string CustomerNotFound {
            get {
                return ResourceManager.GetString("CustomerNotFound", resourceCulture);
            }
        }

        public static string CustomerPhoneSelectionRequired {
            get {
                return ResourceManager.GetString("CustomerPhoneSelectionRequired", resourceCulture);
            }
        }

        public static string DeleteAllItems {
            get {
                return ResourceManager.GetString("DeleteAllItems", resourceCulture);
            }
        }

        public static string DeliveryAddressNotFound {
            get {
                return ResourceManager.GetString("DeliveryAddressNotFound", resourceCulture);
            }
        }

        public static string DeliveryAddressNotInZone {
            get {
                return ResourceManager.GetString("DeliveryAddressNotInZone", resourceCulture);
            }
        }

        public static string DeliveryPostalCodeNotValid {
            get {
                return ResourceManager.GetString("DeliveryPostalCodeNotValid", resourceCulture);
            }
        }

        public static string DepositAlreadyDeleted {
            get {
                return ResourceManager.GetString("DepositAlreadyDeleted", resourceCulture);
            }
        }

        public static string DepositRequired {
            get {
                return ResourceManager.GetString("DepositRequired", resourceCulture);
            }
        }

        public static string DestinationClosedOrderChangeError {
            get {
                return ResourceManager.GetString("DestinationClosedOrderChangeError", resourceCulture);
            }
        }

        public static string DestinationInvalidError {
            get {
                return ResourceManager.GetString("DestinationInvalidError", resourceCulture);
            }
        }

        public static string DestinationNotConfigured {
            get {
                return ResourceManager.GetString("DestinationNotConfigured", resourceCulture);
            }
        }

        public static string DestinationRequired {
            get {
                return ResourceManager.GetString("DestinationRequired", resourceCulture);
            }
        }

        public static string DestinationSelectButtonTitle {
            get {
                return ResourceManager.GetString("DestinationSelectButtonTitle", resourceCulture);
            }
        }

        public static string DestinationSelectTableButtonTitle {
            get {
                return ResourceManager.GetString("DestinationSelectTableButtonTitle", resourceCulture);
            }
        }

        public static string DestinationSetWithClosedOrderError {
            get {
                return ResourceManager.GetString("DestinationSetWithClosedOrderError", resourceCulture);
            }
        }

        public static string DestinationSpecificToJobError_WithParameter_Destination {
            get {
                return ResourceManager.GetString("DestinationSpecificToJobError_WithParameter_Destination", resourceCulture);
            }
        }

        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        public static string DiscountAmount {
            get {
                return ResourceManager.GetString("DiscountAmount", resourceCulture);
            }
        }

        public static string DiscountAmountIsTooBig {
            get {
                return ResourceManager.GetString("DiscountAmountIsTooBig", resourceCulture);
            }
        }

        public static string DiscountConfiguredForInvalidItemGroup {
            get {
                return ResourceManager.GetString("DiscountConfiguredForInvalidItemGroup", resourceCulture);
            }
        }

        public static string DiscountDeleted {
            get {
                return ResourceManager.GetString("DiscountDeleted", resourceCulture);
            }
        }

        public static string DiscountDoesNotAllowLaterDiscounts {
            get {
                return ResourceManager.GetString("DiscountDoesNotAllowLaterDiscounts", resourceCulture);
            }
        }

        public static string DiscountDoesNotAllowPriorDiscounts {
            get {
                return ResourceManager.GetString("DiscountDoesNotAllowPriorDiscounts", resourceCulture);
            }
        }

        public static string DiscountNotValid {
            get {
                return ResourceManager.GetString("DiscountNotValid", resourceCulture);
            }
        }

        public static string DiscountPercentage {
            get {
                return ResourceManager.GetString("DiscountPercentage", resourceCulture);
            }
        }

        public static string DriverMustHaveTill {
            get {
                return ResourceManager.GetString("DriverMustHaveTill", resourceCulture);
            }
        }

        public static string DuplicateCredentials {
            get {
                return ResourceManager.GetString("DuplicateCredentials", resourceCulture);
            }
        }

        public static string EffectiveWeightLessThanZero {
            get {
                return ResourceManager.GetString("EffectiveWeightLessThanZero", resourceCulture);
            }
        }

        public static string EmailAddressAlreadyUsed {
            get {
                return ResourceManager.GetString("EmailAddressAlreadyUsed", resourceCulture);
            }
        }

        public static string EmailAddressNotValid {
            get {
                return ResourceManager.GetString("EmailAddressNotValid", resourceCulture);
            }
        }

        public static string EmailAddressRequired {
            get {
                return ResourceManager.GetString("EmailAddressRequired", resourceCulture);
            }
        }

        public static string EmployeeCurrentJobNotValid {
            get {
                return ResourceManager.GetString("EmployeeCurrentJobNotValid", resourceCulture);
            }
        }

        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }

        public static string EnterAddress1 {
            get {
                return ResourceManager.GetString("EnterAddress1", resourceCulture);
            }
        }

        public static string EnterAddress2 {
            get {
                return ResourceManager.GetString("EnterAddress2", resourceCulture);
            }
        }

        public static string EnterAddressAndPhone {
            get {
                return ResourceManager.GetString("EnterAddressAndPhone", resourceCulture);
            }
        }

        public static string EnterAmount {
            get {
                return ResourceManager.GetString("EnterAmount", resourceCulture);
            }
        }

        public static string EnterCity {
            get {
                return ResourceManager.GetString("EnterCity", resourceCulture);
            }
        }

        public static string EnterContactInformation {
            get {
                return ResourceManager.GetString("EnterContactInformation", resourceCulture);
            }
        }

        public static string EnterCustomerName {
            get {
                return ResourceManager.GetString("EnterCustomerName", resourceCulture);
            }
        }

        public static string EnterCustomerPhoneNumber {
            get {
                return ResourceManager.GetString("EnterCustomerPhoneNumber", resourceCulture);
            }
        }

        public static string EnterDiscountPercentage {
            get {
                return ResourceManager.GetString("EnterDiscountPercentage", resourceCulture);
            }
        }

        public static string EnterEmailAddressForReceipt {
            get {
                return ResourceManager.GetString("EnterEmailAddressForReceipt", resourceCulture);
            }
        }

        public static string EnterItemDescriptionMax25Characters {
            get {
                return ResourceManager.GetString("EnterItemDescriptionMax25Characters", resourceCulture);
            }
        }

        public static string EnterLoyaltyBarCode {
            get {
                return ResourceManager.GetString("EnterLoyaltyBarCode", resourceCulture);
            }
        }

        public static string EnterLoyaltyCodeUnavailable {
            get {
                return ResourceManager.GetString("EnterLoyaltyCodeUnavailable", resourceCulture);
            }
        }

        public static string EnterManagerPIN {
            get {
                return ResourceManager.GetString("EnterManagerPIN", resourceCulture);
            }
        }

        public static string EnterManagerPinCloseOrderPrompt {
            get {
                return ResourceManager.GetString("EnterManagerPinCloseOrderPrompt", resourceCulture);
            }
        }

        public static string EnterManagerPinToApprove {
            get {
                return ResourceManager.GetString("EnterManagerPinToApprove", resourceCulture);
            }
        }

        public static string EnterNameMax15Characters {
            get {
                return ResourceManager.GetString("EnterNameMax15Characters", resourceCulture);
            }
        }

        public static string EnterOrderName {
            get {
                return ResourceManager.GetString("EnterOrderName", resourceCulture);
            }
        }

        public static string EnterOrderNameOrCancel {
            get {
                return ResourceManager.GetString("EnterOrderNameOrCancel", resourceCulture);
            }
        }

        public static string EnterOrderNumber {
            get {
                return ResourceManager.GetString("EnterOrderNumber", resourceCulture);
            }
        }

        public static string EnterPartyNameOrCancel {
            get {
                return ResourceManager.GetString("EnterPartyNameOrCancel", resourceCulture);
            }
        }

        public static string EnterPromotionCode {
            get {
                return ResourceManager.GetString("EnterPromotionCode", resourceCulture);
            }
        }

        public static string EnterQuantity {
            get {
                return ResourceManager.GetString("EnterQuantity", resourceCulture);
            }
        }

        public static string EnterSKU {
            get {
                return ResourceManager.GetString("EnterSKU", resourceCulture);
            }
        }

        public static string EnterSpecialMessage {
            get {
                return ResourceManager.GetString("EnterSpecialMessage", resourceCulture);
            }
        }

        public static string EnterState {
            get {
                return ResourceManager.GetString("EnterState", resourceCulture);
            }
        }

        public static string EnterValidAmount {
            get {
                return ResourceManager.GetString("EnterValidAmount", resourceCulture);
            }
        }

        public static string EnterValidEmailAddress {
            get {
                return ResourceManager.GetString("EnterValidEmailAddress", resourceCulture);
            }
        }

        public static string EnterValidPhoneNumber {
            get {
                return ResourceManager.GetString("EnterValidPhoneNumber", resourceCulture);
            }
        }

        public static string EnterZipcode2 {
            get {
                return ResourceManager.GetString("EnterZipcode2", resourceCulture);
            }
        }

        public static string ErrorDeterminingSmartSizeComboComponents {
            get {
                return ResourceManager.GetString("ErrorDeterminingSmartSizeComboComponents", resourceCulture);
            }
        }

        public static string ErrorReadingPrepaidItemCard {
            get {
                return ResourceManager.GetString("ErrorReadingPrepaidItemCard", resourceCulture);
            }
        }

        public static string ErrorUpdatingPaymentOnTheOrder {
            get {
                return ResourceManager.GetString("ErrorUpdatingPaymentOnTheOrder", resourceCulture);
            }
        }

        public static string ExceedingMaxModifier {
            get {
                return ResourceManager.GetString("ExceedingMaxModifier", resourceCulture);
            }
        }

        public static string ExpirationDateRequired {
            get {
                return ResourceManager.GetString("ExpirationDateRequired", resourceCulture);
            }
        }

        public static string FingerprintAlreadyAssigned {
            get {
                return ResourceManager.GetString("FingerprintAlreadyAssigned", resourceCulture);
            }
        }

        public static string FingerprintEnrollmentFailed {
            get {
                return ResourceManager.GetString("FingerprintEnrollmentFailed", resourceCulture);
            }
        }

        public static string FingerprintEnrollmentSuccessful {
            get {
                return ResourceManager.GetString("FingerprintEnrollmentSuccessful", resourceCulture);
            }
        }

        public static string FingerprintNoticeAndConsent {
            get {
                return ResourceManager.GetString("FingerprintNoticeAndConsent", resourceCulture);
            }
        }

        public static string FirstNameRequired {
            get {
                return ResourceManager.GetString("FirstNameRequired", resourceCulture);
            }
        }

        public static string FromDriver {
            get {
                return ResourceManager.GetString("FromDriver", resourceCulture);
            }
        }

        public static string FutureOrderDate {
            get {
                return ResourceManager.GetString("FutureOrderDate", resourceCulture);
            }
        }

        public static string FutureOrdersNotEnabledForLocation {
            get {
                return ResourceManager.GetString("FutureOrdersNotEnabledForLocation", resourceCulture);
            }
        }

        public static string GenderRequired {
            get {
                return ResourceManager.GetString("GenderRequired", resourceCulture);
            }
        }

        public static string GiftCardCannotBeRepeated {
            get {
                return ResourceManager.GetString("GiftCardCannotBeRepeated", resourceCulture);
            }
        }

        public static string GiftCardIssueOrReloadCannotBeAddedToRefundOrder {
            get {
                return ResourceManager.GetString("GiftCardIssueOrReloadCannotBeAddedToRefundOrder", resourceCulture);
            }
        }

        public static string GiftCardNotValid {
            get {
                return ResourceManager.GetString("GiftCardNotValid", resourceCulture);
            }
        }

        public static string GiftCardProcessorNotConfigured {
            get {
                return ResourceManager.GetString("GiftCardProcessorNotConfigured", resourceCulture);
            }
        }

        public static string GiftCardsCannotBeModified {
            get {
                return ResourceManager.GetString("GiftCardsCannotBeModified", resourceCulture);
            }
        }

        public static string GiftCardsCannotBeSubstituted {
            get {
                return ResourceManager.GetString("GiftCardsCannotBeSubstituted", resourceCulture);
            }
        }

        public static string HasBeenAssigned {
            get {
                return ResourceManager.GetString("HasBeenAssigned", resourceCulture);
            }
        }

        public static string HasBeenSent {
            get {
                return ResourceManager.GetString("HasBeenSent", resourceCulture);
            }
        }

        public static string HoursOfOperation {
            get {
                return ResourceManager.GetString("HoursOfOperation", resourceCulture);
            }
        }

        public static string HowManyTimes {
            get {
                return ResourceManager.GetString("HowManyTimes", resourceCulture);
            }
        }

        public static string IncompleteComboItemCannotBeRepeated {
            get {
                return ResourceManager.GetString("IncompleteComboItemCannotBeRepeated", resourceCulture);
            }
        }

        public static string InsufficientFunds {
            get {
                return ResourceManager.GetString("InsufficientFunds", resourceCulture);
            }
        }

        public static string InsufficientPermission {
            get {
                return ResourceManager.GetString("InsufficientPermission", resourceCulture);
            }
        }

        public static string InvalidAccountNumber {
            get {
                return ResourceManager.GetString("InvalidAccountNumber", resourceCulture);
            }
        }

        public static string InvalidBirthDate {
            get {
                return ResourceManager.GetString("InvalidBirthDate", resourceCulture);
            }
        }

        public static string InvalidCard {
            get {
                return ResourceManager.GetString("InvalidCard", resourceCulture);
            }
        }

        public static string InvalidComboComponentConfiguration {
            get {
                return ResourceManager.GetString("InvalidComboComponentConfiguration", resourceCulture);
            }
        }

        public static string InvalidComboItem {
            get {
                return ResourceManager.GetString("InvalidComboItem", resourceCulture);
            }
        }

        public static string InvalidEmployee {
            get {
                return ResourceManager.GetString("InvalidEmployee", resourceCulture);
            }
        }

        public static string InvalidExpirationDate {
            get {
                return ResourceManager.GetString("InvalidExpirationDate", resourceCulture);
            }
        }

        public static string InvalidJob {
            get {
                return ResourceManager.GetString("InvalidJob", resourceCulture);
            }
        }

        public static string InvalidLogin {
            get {
                return ResourceManager.GetString("InvalidLogin", resourceCulture);
            }
        }

        public static string InvalidLoyaltyCard {
            get {
                return ResourceManager.GetString("InvalidLoyaltyCard", resourceCulture);
            }
        }

        public static string InvalidPaymentAmount {
            get {
                return ResourceManager.GetString("InvalidPaymentAmount", resourceCulture);
            }
        }

        public static string InvalidPrepaidItemConfiguration {
            get {
                return ResourceManager.GetString("InvalidPrepaidItemConfiguration", resourceCulture);
            }
        }

        public static string InvalidPromotion {
            get {
                return ResourceManager.GetString("InvalidPromotion", resourceCulture);
            }
        }

        public static string InvalidScreen {
            get {
                return ResourceManager.GetString("InvalidScreen", resourceCulture);
            }
        }

        public static string InvalidTender {
            get {
                return ResourceManager.GetString("InvalidTender", resourceCulture);
            }
        }

        public static string InvalidTipAmount {
            get {
                return ResourceManager.GetString("InvalidTipAmount", resourceCulture);
            }
        }

        public static string IsAlreadyAssigned {
            get {
                return ResourceManager.GetString("IsAlreadyAssigned", resourceCulture);
            }
        }

        public static string IsDeleted {
            get {
                return ResourceManager.GetString("IsDeleted", resourceCulture);
            }
        }

        public static string IsNotAvailable {
            get {
                return ResourceManager.GetString("IsNotAvailable", resourceCulture);
            }
        }

        public static string IsNotValid {
            get {
                return ResourceManager.GetString("IsNotValid", resourceCulture);
            }
        }

        public static string ItemAlreadyDeleted {
            get {
                return ResourceManager.GetString("ItemAlreadyDeleted", resourceCulture);
            }
        }

        public static string ItemAvailable {
            get {
                return ResourceManager.GetString("ItemAvailable", resourceCulture);
            }
        }

        public static string ItemCannotBeOrdered {
            get {
                return ResourceManager.GetString("ItemCannotBeOrdered", resourceCulture);
            }
        }

        public static string ItemCannotBeSoldByWeight {
            get {
                return ResourceManager.GetString("ItemCannotBeSoldByWeight", resourceCulture);
            }
        }

        public static string ItemDeleted {
            get {
                return ResourceManager.GetString("ItemDeleted", resourceCulture);
            }
        }

        public static string ItemHasBeenSplitAndCannotBeDeleted {
            get {
                return ResourceManager.GetString("ItemHasBeenSplitAndCannotBeDeleted", resourceCulture);
            }
        }

        public static string ItemIsAlreadyPartOfACombo {
            get {
                return ResourceManager.GetString("ItemIsAlreadyPartOfACombo", resourceCulture);
            }
        }

        public static string ItemIsDeleted {
            get {
                return ResourceManager.GetString("ItemIsDeleted", resourceCulture);
            }
        }

        public static string ItemMaxDecimalPlacesExceeded {
            get {
                return ResourceManager.GetString("ItemMaxDecimalPlacesExceeded", resourceCulture);
            }
        }

        public static string ItemMaxPriceExceeded {
            get {
                return ResourceManager.GetString("ItemMaxPriceExceeded", resourceCulture);
            }
        }

        public static string ItemNotActive {
            get {
                return ResourceManager.GetString("ItemNotActive", resourceCulture);
            }
        }

        public static string ItemNotAvailableToday {
            get {
                return ResourceManager.GetString("ItemNotAvailableToday", resourceCulture);
            }
        }

        public static string ItemNotFound {
            get {
                return ResourceManager.GetString("ItemNotFound", resourceCulture);
            }
        }

        public static string ItemNotInDatabase {
            get {
                return ResourceManager.GetString("ItemNotInDatabase", resourceCulture);
            }
        }

        public static string ItemSent {
            get {
                return ResourceManager.GetString("ItemSent", resourceCulture);
            }
        }

        public static string ItemsCannotBeAddedToClosedOrder {
            get {
                return ResourceManager.GetString("ItemsCannotBeAddedToClosedOrder", resourceCulture);
            }
        }

        public static string ItemsHaveDifferentPrices {
            get {
                return ResourceManager.GetString("ItemsHaveDifferentPrices", resourceCulture);
            }
        }

        public static string ItemsHaveDifferentSellByWeight {
            get {
                return ResourceManager.GetString("ItemsHaveDifferentSellByWeight", resourceCulture);
            }
        }

        public static string ItemsHaveDifferentUnitsOfPrecision {
            get {
                return ResourceManager.GetString("ItemsHaveDifferentUnitsOfPrecision", resourceCulture);
            }
        }

        public static string JobCannotCloseDeliveryDriverOrders {
            get {
                return ResourceManager.GetString("JobCannotCloseDeliveryDriverOrders", resourceCulture);
            }
        }

        public static string JobCannotCloseOrders {
            get {
                return ResourceManager.GetString("JobCannotCloseOrders", resourceCulture);
            }
        }

        public static string JobCannotModifyTrainingOrders {
            get {
                return ResourceManager.GetString("JobCannotModifyTrainingOrders", resourceCulture);
            }
        }

        public static string LB {
            get {
                return ResourceManager.GetString("LB", resourceCulture);
            }
        }

        public static string LastNameRequired {
            get {
                return ResourceManager.GetString("LastNameRequired", resourceCulture);
            }
        }

        public static string Lead {
            get {
                return ResourceManager.GetString("Lead", resourceCulture);
            }
        }

        public static string LineOfError {
            get {
                return ResourceManager.GetString("LineOfError", resourceCulture);
            }
        }

        public static string LoadingRewardHistory {
            get {
                return ResourceManager.GetString("LoadingRewardHistory", resourceCulture);
            }
        }

        public static string LocationClosedOnSelectedDate {
            get {
                return ResourceManager.GetString("LocationClosedOnSelectedDate", resourceCulture);
            }
        }

        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }

        public static string MaximumDiscount {
            get {
                return ResourceManager.GetString("MaximumDiscount", resourceCulture);
            }
        }

        public static string MaximumTipPercent {
            get {
                return ResourceManager.GetString("MaximumTipPercent", resourceCulture);
            }
        }

        public static string MenuItemNotFound {
            get {
                return ResourceManager.GetString("MenuItemNotFound", resourceCulture);
            }
        }

        public static string MenuNotValid {
            get {
                return ResourceManager.GetString("MenuNotValid", resourceCulture);
            }
        }

        public static string MinutesFromNow {
            get {
                return ResourceManager.GetString("MinutesFromNow", resourceCulture);
            }
        }

        public static string Modifier {
            get {
                return ResourceManager.GetString("Modifier", resourceCulture);
            }
        }

        public static string ModifierCodeNotValid {
            get {
                return ResourceManager.GetString("ModifierCodeNotValid", resourceCulture);
            }
        }

        public static string ModifierInvalidForItem {
            get {
                return ResourceManager.GetString("ModifierInvalidForItem", resourceCulture);
            }
        }

        public static string Modifiers {
            get {
                return ResourceManager.GetString("Modifiers", resourceCulture);
            }
        }

        public static string ModifiersCannotBeAppliedToCombos {
            get {
                return ResourceManager.GetString("ModifiersCannotBeAppliedToCombos", resourceCulture);
            }
        }

        public static string ModifyClosedOrders {
            get {
                return ResourceManager.GetString("ModifyClosedOrders", resourceCulture);
            }
        }

        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        public static string MoreScansNeeded {
            get {
                return ResourceManager.GetString("MoreScansNeeded", resourceCulture);
            }
        }

        public static string MultipleNonCashAdjustmentNotAllowed {
            get {
                return ResourceManager.GetString("MultipleNonCashAdjustmentNotAllowed", resourceCulture);
            }
        }

        public static string NameDiscount {
            get {
                return ResourceManager.GetString("NameDiscount", resourceCulture);
            }
        }

        public static string NewLoyaltyCard {
            get {
                return ResourceManager.GetString("NewLoyaltyCard", resourceCulture);
            }
        }

        public static string NoAvailableButtonsOnVehicleIdPanel {
            get {
                return ResourceManager.GetString("NoAvailableButtonsOnVehicleIdPanel", resourceCulture);
            }
        }

        public static string NoAvailableCombosFoundForSelectedItems {
            get {
                return ResourceManager.GetString("NoAvailableCombosFoundForSelectedItems", resourceCulture);
            }
        }

        public static string NoBalanceDue {
            get {
                return ResourceManager.GetString("NoBalanceDue", resourceCulture);
            }
        }

        public static string NoComboItems {
            get {
                return ResourceManager.GetString("NoComboItems", resourceCulture);
            }
        }

        public static string NoComboSelected {
            get {
                return ResourceManager.GetString("NoComboSelected", resourceCulture);
            }
        }

        public static string NoCreditCardPaymentForTrainingOrders {
            get {
                return ResourceManager.GetString("NoCreditCardPaymentForTrainingOrders", resourceCulture);
            }
        }

        public static string NoCurrentEmployee {
            get {
                return ResourceManager.GetString("NoCurrentEmployee", resourceCulture);
            }
        }

        public static string NoCurrentOrder {
            get {
                return ResourceManager.GetString("NoCurrentOrder", resourceCulture);
            }
        }

        public static string NoCurrentParty {
            get {
                return ResourceManager.GetString("NoCurrentParty", resourceCulture);
            }
        }

        public static string NoCurrentUser {
            get {
                return ResourceManager.GetString("NoCurrentUser", resourceCulture);
            }
        }

        public static string NoCustomerAssigned {
            get {
                return ResourceManager.GetString("NoCustomerAssigned", resourceCulture);
            }
        }

        public static string NoCustomerCurrentOrder {
            get {
                return ResourceManager.GetString("NoCustomerCurrentOrder", resourceCulture);
            }
        }

        public static string NoFutureOrderDestinations {
            get {
                return ResourceManager.GetString("NoFutureOrderDestinations", resourceCulture);
            }
        }

        public static string NoItemFoundForSKU {
            get {
                return ResourceManager.GetString("NoItemFoundForSKU", resourceCulture);
            }
        }

        public static string NoItemSelected {
            get {
                return ResourceManager.GetString("NoItemSelected", resourceCulture);
            }
        }

        public static string NoItemSizeGroupsConfigured {
            get {
                return ResourceManager.GetString("NoItemSizeGroupsConfigured", resourceCulture);
            }
        }

        public static string NoItemsQualifyForDiscount {
            get {
                return ResourceManager.GetString("NoItemsQualifyForDiscount", resourceCulture);
            }
        }

        public static string NoLastOrder {
            get {
                return ResourceManager.GetString("NoLastOrder", resourceCulture);
            }
        }

        public static string NoLoyaltyWhenTraining {
            get {
                return ResourceManager.GetString("NoLoyaltyWhenTraining", resourceCulture);
            }
        }

        public static string NoModifiersAvailable {
            get {
                return ResourceManager.GetString("NoModifiersAvailable", resourceCulture);
            }
        }

        public static string NoMoreModifierSelectionsAllowed {
            get {
                return ResourceManager.GetString("NoMoreModifierSelectionsAllowed", resourceCulture);
            }
        }

        public static string NoPaymentsFound {
            get {
                return ResourceManager.GetString("NoPaymentsFound", resourceCulture);
            }
        }

        public static string NoPrepaidItemProcessorConfigured {
            get {
                return ResourceManager.GetString("NoPrepaidItemProcessorConfigured", resourceCulture);
            }
        }

        public static string NoQuantityGreaterThan {
            get {
                return ResourceManager.GetString("NoQuantityGreaterThan", resourceCulture);
            }
        }

        public static string NoRoundUpCharity {
            get {
                return ResourceManager.GetString("NoRoundUpCharity", resourceCulture);
            }
        }

        public static string NoScreensFound {
            get {
                return ResourceManager.GetString("NoScreensFound", resourceCulture);
            }
        }

        public static string NoSelectedItems {
            get {
                return ResourceManager.GetString("NoSelectedItems", resourceCulture);
            }
        }

        public static string NoValidParametersSetup {
            get {
                return ResourceManager.GetString("NoValidParametersSetup", resourceCulture);
            }
        }

        public static string NoWeightedItemsConfigured {
            get {
                return ResourceManager.GetString("NoWeightedItemsConfigured", resourceCulture);
            }
        }

        public static string NonCashAdjustmentOnlyApplicableOnRefundOrder {
            get {
                return ResourceManager.GetString("NonCashAdjustmentOnlyApplicableOnRefundOrder", resourceCulture);
            }
        }

        public static string NonTransferablePayment {
            get {
                return ResourceManager.GetString("NonTransferablePayment", resourceCulture);
            }
        }

        public static string NonTransferablePayments {
            get {
                return ResourceManager.GetString("NonTransferablePayments", resourceCulture);
            }
        }

        public static string NotAValidPromotionCode {
            get {
                return ResourceManager.GetString("NotAValidPromotionCode", resourceCulture);
            }
        }

        public static string NotCurrentLoggedInEmployee {
            get {
                return ResourceManager.GetString("NotCurrentLoggedInEmployee", resourceCulture);
            }
        }

        public static string NotValid {
            get {
                return ResourceManager.GetString("NotValid", resourceCulture);
            }
        }

        public static string NothingOnScale {
            get {
                return ResourceManager.GetString("NothingOnScale", resourceCulture);
            }
        }

        public static string NumberOfPayments {
            get {
                return ResourceManager.GetString("NumberOfPayments", resourceCulture);
            }
        }

        public static string NumberOfPaymentsGreaterThan1 {
            get {
                return ResourceManager.GetString("NumberOfPaymentsGreaterThan1", resourceCulture);
            }
        }

        public static string OZ {
            get {
                return ResourceManager.GetString("OZ", resourceCulture);
            }
        }

        public static string OneItemMustBeSelected {
            get {
                return ResourceManager.GetString("OneItemMustBeSelected", resourceCulture);
            }
        }

        public static string OperationNotAllowedInTrainingMode {
            get {
                return ResourceManager.GetString("OperationNotAllowedInTrainingMode", resourceCulture);
            }
        }

        public static string OrderAlreadyClosed {
            get {
                return ResourceManager.GetString("OrderAlreadyClosed", resourceCulture);
            }
        }

        public static string OrderAlreadyExists {
            get {
                return ResourceManager.GetString("OrderAlreadyExists", resourceCulture);
            }
        }

        public static string OrderAlreadySent {
            get {
                return ResourceManager.GetString("OrderAlreadySent", resourceCulture);
            }
        }

        public static string OrderClosed {
            get {
                return ResourceManager.GetString("OrderClosed", resourceCulture);
            }
        }

        public static string OrderConfirmationDisplayIsOffline {
            get {
                return ResourceManager.GetString("OrderConfirmationDisplayIsOffline", resourceCulture);
            }
        }

        public static string OrderConfirmationDisplayNotFound {
            get {
                return ResourceManager.GetString("OrderConfirmationDisplayNotFound", resourceCulture);
            }
        }

        public static string OrderContainsDeferredItems {
            get {
                return ResourceManager.GetString("OrderContainsDeferredItems", resourceCulture);
            }
        }

        public static string OrderHasBalanceDue {
            get {
                return ResourceManager.GetString("OrderHasBalanceDue", resourceCulture);
            }
        }

        public static string OrderId {
            get {
                return ResourceManager.GetString("OrderId", resourceCulture);
            }
        }

        public static string OrderIsClosed {
            get {
                return ResourceManager.GetString("OrderIsClosed", resourceCulture);
            }
        }

        public static string OrderNotFound {
            get {
                return ResourceManager.GetString("OrderNotFound", resourceCulture);
            }
        }

        public static string OrderNotQqualifiedForSurcharge {
            get {
                return ResourceManager.GetString("OrderNotQqualifiedForSurcharge", resourceCulture);
            }
        }

        public static string OrderNotValid {
            get {
                return ResourceManager.GetString("OrderNotValid", resourceCulture);
            }
        }

        public static string OrderQualifierWindowTitle {
            get {
                return ResourceManager.GetString("OrderQualifierWindowTitle", resourceCulture);
            }
        }

        public static string OrderStoredCardInvalid {
            get {
                return ResourceManager.GetString("OrderStoredCardInvalid", resourceCulture);
            }
        }

        public static string OrderedItemsCannotBeModified {
            get {
                return ResourceManager.GetString("OrderedItemsCannotBeModified", resourceCulture);
            }
        }

        public static string OrderedItemsCannotBeSubstituted {
            get {
                return ResourceManager.GetString("OrderedItemsCannotBeSubstituted", resourceCulture);
            }
        }

        public static string OverpaidOrderRequiresAdjustment {
            get {
                return ResourceManager.GetString("OverpaidOrderRequiresAdjustment", resourceCulture);
            }
        }

        public static string ParentNotFound {
            get {
                return ResourceManager.GetString("ParentNotFound", resourceCulture);
            }
        }

        public static string PartyAlreadyExists {
            get {
                return ResourceManager.GetString("PartyAlreadyExists", resourceCulture);
            }
        }

        public static string PartyAlreadySent {
            get {
                return ResourceManager.GetString("PartyAlreadySent", resourceCulture);
            }
        }

        public static string PartyNotFound {
            get {
                return ResourceManager.GetString("PartyNotFound", resourceCulture);
            }
        }

        public static string PaymentDeviceCannotBeUsedForFutureOrders {
            get {
                return ResourceManager.GetString("PaymentDeviceCannotBeUsedForFutureOrders", resourceCulture);
            }
        }

        public static string PaymentDeviceNotRegistered {
            get {
                return ResourceManager.GetString("PaymentDeviceNotRegistered", resourceCulture);
            }
        }

        public static string PaymentNotTransferred {
            get {
                return ResourceManager.GetString("PaymentNotTransferred", resourceCulture);
            }
        }

        public static string PaymentTypeDoesNotSupportAdjustments {
            get {
                return ResourceManager.GetString("PaymentTypeDoesNotSupportAdjustments", resourceCulture);
            }
        }

        public static string PaymentsCannotBeModified {
            get {
                return ResourceManager.GetString("PaymentsCannotBeModified", resourceCulture);
            }
        }

        public static string PaymentsCannotBeSubstituted {
            get {
                return ResourceManager.GetString("PaymentsCannotBeSubstituted", resourceCulture);
            }
        }

        public static string PaymentsNotTransferred {
            get {
                return ResourceManager.GetString("PaymentsNotTransferred", resourceCulture);
            }
        }

        public static string PhoneNumberNotValid {
            get {
                return ResourceManager.GetString("PhoneNumberNotValid", resourceCulture);
            }
        }

        public static string PhoneNumberRequired {
            get {
                return ResourceManager.GetString("PhoneNumberRequired", resourceCulture);
            }
        }

        public static string PhoneTypeRequired {
            get {
                return ResourceManager.GetString("PhoneTypeRequired", resourceCulture);
            }
        }

        public static string PickAnyItems {
            get {
                return ResourceManager.GetString("PickAnyItems", resourceCulture);
            }
        }

        public static string PickAtLeastOneItem {
            get {
                return ResourceManager.GetString("PickAtLeastOneItem", resourceCulture);
            }
        }

        public static string PickItems {
            get {
                return ResourceManager.GetString("PickItems", resourceCulture);
            }
        }

        public static string PickItems2 {
            get {
                return ResourceManager.GetString("PickItems2", resourceCulture);
            }
        }

        public static string PickItems3 {
            get {
                return ResourceManager.GetString("PickItems3", resourceCulture);
            }
        }

        public static string PickNumberItems {
            get {
                return ResourceManager.GetString("PickNumberItems", resourceCulture);
            }
        }

        public static string PickOneItem {
            get {
                return ResourceManager.GetString("PickOneItem", resourceCulture);
            }
        }

        public static string PleaseEnter {
            get {
                return ResourceManager.GetString("PleaseEnter", resourceCulture);
            }
        }

        public static string PleaseEnter2 {
            get {
                return ResourceManager.GetString("PleaseEnter2", resourceCulture);
            }
        }

        public static string PleaseEnterCustomerName {
            get {
                return ResourceManager.GetString("PleaseEnterCustomerName", resourceCulture);
            }
        }

        public static string PleaseEnterCustomerPhoneNumber {
            get {
                return ResourceManager.GetString("PleaseEnterCustomerPhoneNumber", resourceCulture);
            }
        }

        public static string PleaseEnterEmailAddress {
            get {
                return ResourceManager.GetString("PleaseEnterEmailAddress", resourceCulture);
            }
        }

        public static string PleaseSelect {
            get {
                return ResourceManager.GetString("PleaseSelect", resourceCulture);
            }
        }

        public static string PleaseSelectOnlyOneModifier {
            get {
                return ResourceManager.GetString("PleaseSelectOnlyOneModifier", resourceCulture);
            }
        }

        public static string PleaseSelectSurcharge {
            get {
                return ResourceManager.GetString("PleaseSelectSurcharge", resourceCulture);
            }
        }

        public static string PleaseSelect_More_Modifier {
            get {
                return ResourceManager.GetString("PleaseSelect_More_Modifier", resourceCulture);
            }
        }

        public static string PleaseSelect_More_Modifiers {
            get {
                return ResourceManager.GetString("PleaseSelect_More_Modifiers", resourceCulture);
            }
        }

        public static string PleaseSwipeAgain {
            get {
                return ResourceManager.GetString("PleaseSwipeAgain", resourceCulture);
            }
        }

        public static string PreauthorizingPrepaidItem {
            get {
                return ResourceManager.GetString("PreauthorizingPrepaidItem", resourceCulture);
            }
        }

        public static string Prep {
            get {
                return ResourceManager.GetString("Prep", resourceCulture);
            }
        }

        public static string PrepTime {
            get {
                return ResourceManager.GetString("PrepTime", resourceCulture);
            }
        }

        public static string PrepaidItemProcessorConfigurationInvalid {
            get {
                return ResourceManager.GetString("PrepaidItemProcessorConfigurationInvalid", resourceCulture);
            }
        }

        public static string PrepaidItemsCannotBeAddedToRefundOrders {
            get {
                return ResourceManager.GetString("PrepaidItemsCannotBeAddedToRefundOrders", resourceCulture);
            }
        }

        public static string PrepaidItemsCannotBeRepeated {
            get {
                return ResourceManager.GetString("PrepaidItemsCannotBeRepeated", resourceCulture);
            }
        }

        public static string PromotionCodeAlreadyRedeemed {
            get {
                return ResourceManager.GetString("PromotionCodeAlreadyRedeemed", resourceCulture);
            }
        }

        public static string PromotionDoesNotAllowLaterReductions {
            get {
                return ResourceManager.GetString("PromotionDoesNotAllowLaterReductions", resourceCulture);
            }
        }

        public static string PromotionProcessorNotConfigured {
            get {
                return ResourceManager.GetString("PromotionProcessorNotConfigured", resourceCulture);
            }
        }

        public static string PromotionRequiresCode {
            get {
                return ResourceManager.GetString("PromotionRequiresCode", resourceCulture);
            }
        }

        public static string PromptToRedeemRewardNow {
            get {
                return ResourceManager.GetString("PromptToRedeemRewardNow", resourceCulture);
            }
        }

        public static string PromptToRedeemRewardsNow {
            get {
                return ResourceManager.GetString("PromptToRedeemRewardsNow", resourceCulture);
            }
        }

        public static string RedirectingToTenderWithLevelUp {
            get {
                return ResourceManager.GetString("RedirectingToTenderWithLevelUp", resourceCulture);
            }
        }

        public static string RefundOrdersCannotBeSetFutureOrders {
            get {
                return ResourceManager.GetString("RefundOrdersCannotBeSetFutureOrders", resourceCulture);
            }
        }

        public static string RefundsNotSupportedForTender {
            get {
                return ResourceManager.GetString("RefundsNotSupportedForTender", resourceCulture);
            }
        }

        public static string RemoveDiscountsFromClosedOrder {
            get {
                return ResourceManager.GetString("RemoveDiscountsFromClosedOrder", resourceCulture);
            }
        }

        public static string RemoveDonationsFromClosedOrder {
            get {
                return ResourceManager.GetString("RemoveDonationsFromClosedOrder", resourceCulture);
            }
        }

        public static string RemovePayments {
            get {
                return ResourceManager.GetString("RemovePayments", resourceCulture);
            }
        }

        public static string RemovePromotionsFromClosedOrder {
            get {
                return ResourceManager.GetString("RemovePromotionsFromClosedOrder", resourceCulture);
            }
        }

        public static string RemoveSurchargesFromClosedOrder {
            get {
                return ResourceManager.GetString("RemoveSurchargesFromClosedOrder", resourceCulture);
            }
        }

        public static string RemoveSystemGeneratedDiscount {
            get {
                return ResourceManager.GetString("RemoveSystemGeneratedDiscount", resourceCulture);
            }
        }

        public static string ReplaceLoyaltyCard {
            get {
                return ResourceManager.GetString("ReplaceLoyaltyCard", resourceCulture);
            }
        }

        public static string RequiredTime {
            get {
                return ResourceManager.GetString("RequiredTime", resourceCulture);
            }
        }

        public static string ResetScale {
            get {
                return ResourceManager.GetString("ResetScale", resourceCulture);
            }
        }

        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }

        public static string SCode {
            get {
                return ResourceManager.GetString("SCode", resourceCulture);
            }
        }

        public static string ScaleCommunicationError {
            get {
                return ResourceManager.GetString("ScaleCommunicationError", resourceCulture);
            }
        }

        public static string ScaleInMotion {
            get {
                return ResourceManager.GetString("ScaleInMotion", resourceCulture);
            }
        }

        public static string ScaleNotAtZero {
            get {
                return ResourceManager.GetString("ScaleNotAtZero", resourceCulture);
            }
        }

        public static string ScaleOutsideZero {
            get {
                return ResourceManager.GetString("ScaleOutsideZero", resourceCulture);
            }
        }

        public static string ScaleOverCapacity {
            get {
                return ResourceManager.GetString("ScaleOverCapacity", resourceCulture);
            }
        }

        public static string ScaleUnderZero {
            get {
                return ResourceManager.GetString("ScaleUnderZero", resourceCulture);
            }
        }

        public static string ScannedSkuMismatch {
            get {
                return ResourceManager.GetString("ScannedSkuMismatch", resourceCulture);
            }
        }

        public static string Script {
            get {
                return ResourceManager.GetString("Script", resourceCulture);
            }
        }

        public static string SelectAnItemToModify {
            get {
                return ResourceManager.GetString("SelectAnItemToModify", resourceCulture);
            }
        }

        public static string SelectComboItem {
            get {
                return ResourceManager.GetString("SelectComboItem", resourceCulture);
            }
        }

        public static string SelectComboItemToReplace {
            get {
                return ResourceManager.GetString("SelectComboItemToReplace", resourceCulture);
            }
        }

        public static string SelectComponent {
            get {
                return ResourceManager.GetString("SelectComponent", resourceCulture);
            }
        }

        public static string SelectDiscount {
            get {
                return ResourceManager.GetString("SelectDiscount", resourceCulture);
            }
        }

        public static string SelectFirst {
            get {
                return ResourceManager.GetString("SelectFirst", resourceCulture);
            }
        }

        public static string SelectForModifier {
            get {
                return ResourceManager.GetString("SelectForModifier", resourceCulture);
            }
        }

        public static string SelectFromAvailableCombos {
            get {
                return ResourceManager.GetString("SelectFromAvailableCombos", resourceCulture);
            }
        }

        public static string SelectFutureDate {
            get {
                return ResourceManager.GetString("SelectFutureDate", resourceCulture);
            }
        }

        public static string SelectFutureTime {
            get {
                return ResourceManager.GetString("SelectFutureTime", resourceCulture);
            }
        }

        public static string SelectGuest {
            get {
                return ResourceManager.GetString("SelectGuest", resourceCulture);
            }
        }

        public static string SelectItem {
            get {
                return ResourceManager.GetString("SelectItem", resourceCulture);
            }
        }

        public static string SelectItemFrom {
            get {
                return ResourceManager.GetString("SelectItemFrom", resourceCulture);
            }
        }

        public static string SelectItemToClear {
            get {
                return ResourceManager.GetString("SelectItemToClear", resourceCulture);
            }
        }

        public static string SelectItemToDelete {
            get {
                return ResourceManager.GetString("SelectItemToDelete", resourceCulture);
            }
        }

        public static string SelectItemToDiscount {
            get {
                return ResourceManager.GetString("SelectItemToDiscount", resourceCulture);
            }
        }

        public static string SelectItemToEdit {
            get {
                return ResourceManager.GetString("SelectItemToEdit", resourceCulture);
            }
        }

        public static string SelectItemToModify {
            get {
                return ResourceManager.GetString("SelectItemToModify", resourceCulture);
            }
        }

        public static string SelectItemToRepeat {
            get {
                return ResourceManager.GetString("SelectItemToRepeat", resourceCulture);
            }
        }

        public static string SelectItemToSend {
            get {
                return ResourceManager.GetString("SelectItemToSend", resourceCulture);
            }
        }

        public static string SelectItemsToChangeSeat {
            get {
                return ResourceManager.GetString("SelectItemsToChangeSeat", resourceCulture);
            }
        }

        public static string SelectLane {
            get {
                return ResourceManager.GetString("SelectLane", resourceCulture);
            }
        }

        public static string SelectLoyaltyAwards {
            get {
                return ResourceManager.GetString("SelectLoyaltyAwards", resourceCulture);
            }
        }

        public static string SelectMenu {
            get {
                return ResourceManager.GetString("SelectMenu", resourceCulture);
            }
        }

        public static string SelectModifierCode {
            get {
                return ResourceManager.GetString("SelectModifierCode", resourceCulture);
            }
        }

        public static string SelectModifiersToDelete {
            get {
                return ResourceManager.GetString("SelectModifiersToDelete", resourceCulture);
            }
        }

        public static string SelectOneItem {
            get {
                return ResourceManager.GetString("SelectOneItem", resourceCulture);
            }
        }

        public static string SelectOneItemForDiscount {
            get {
                return ResourceManager.GetString("SelectOneItemForDiscount", resourceCulture);
            }
        }

        public static string SelectOnePayment {
            get {
                return ResourceManager.GetString("SelectOnePayment", resourceCulture);
            }
        }

        public static string SelectOnlyOneItem {
            get {
                return ResourceManager.GetString("SelectOnlyOneItem", resourceCulture);
            }
        }

        public static string SelectOnlyOneItemToModify {
            get {
                return ResourceManager.GetString("SelectOnlyOneItemToModify", resourceCulture);
            }
        }

        public static string SelectOnlySentItems {
            get {
                return ResourceManager.GetString("SelectOnlySentItems", resourceCulture);
            }
        }

        public static string SelectPaymentToAdjust {
            get {
                return ResourceManager.GetString("SelectPaymentToAdjust", resourceCulture);
            }
        }

        public static string SelectPaymentType {
            get {
                return ResourceManager.GetString("SelectPaymentType", resourceCulture);
            }
        }

        public static string SelectPromotion {
            get {
                return ResourceManager.GetString("SelectPromotion", resourceCulture);
            }
        }

        public static string SelectSeat {
            get {
                return ResourceManager.GetString("SelectSeat", resourceCulture);
            }
        }

        public static string SelectSingleCombo {
            get {
                return ResourceManager.GetString("SelectSingleCombo", resourceCulture);
            }
        }

        public static string SelectSubModifier {
            get {
                return ResourceManager.GetString("SelectSubModifier", resourceCulture);
            }
        }

        public static string SelectTenderForPaymentNumber {
            get {
                return ResourceManager.GetString("SelectTenderForPaymentNumber", resourceCulture);
            }
        }

        public static string SelectTime {
            get {
                return ResourceManager.GetString("SelectTime", resourceCulture);
            }
        }

        public static string SelectedComboAlreadySent {
            get {
                return ResourceManager.GetString("SelectedComboAlreadySent", resourceCulture);
            }
        }

        public static string SelectedItemsAreAlreadyPartOfCombo {
            get {
                return ResourceManager.GetString("SelectedItemsAreAlreadyPartOfCombo", resourceCulture);
            }
        }

        public static string SelectedTimeInvalid {
            get {
                return ResourceManager.GetString("SelectedTimeInvalid", resourceCulture);
            }
        }

        public static string SendAllItems {
            get {
                return ResourceManager.GetString("SendAllItems", resourceCulture);
            }
        }

        public static string SendUnsentItems {
            get {
                return ResourceManager.GetString("SendUnsentItems", resourceCulture);
            }
        }

        public static string SentItemsCannotBeReplaced {
            get {
                return ResourceManager.GetString("SentItemsCannotBeReplaced", resourceCulture);
            }
        }

        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }

        public static string SomeItemsNotEligibleForDiscount {
            get {
                return ResourceManager.GetString("SomeItemsNotEligibleForDiscount", resourceCulture);
            }
        }

        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }

        public static string SourceLine {
            get {
                return ResourceManager.GetString("SourceLine", resourceCulture);
            }
        }

        public static string SplitItemsCannotBeRepeated {
            get {
                return ResourceManager.GetString("SplitItemsCannotBeRepeated", resourceCulture);
            }
        }

        public static string SplitOrderCannotBeFuture {
            get {
                return ResourceManager.GetString("SplitOrderCannotBeFuture", resourceCulture);
            }
        }

        public static string SplitOrderSentItemsEdit {
            get {
                return ResourceManager.GetString("SplitOrderSentItemsEdit", resourceCulture);
            }
        }

        public static string StoredCreditCardsMustBeEnabled {
            get {
                return ResourceManager.GetString("StoredCreditCardsMustBeEnabled", resourceCulture);
            }
        }

        public static string SurchargeNotValid {
            get {
                return ResourceManager.GetString("SurchargeNotValid", resourceCulture);
            }
        }

        public static string SwipePrepaidCard {
            get {
                return ResourceManager.GetString("SwipePrepaidCard", resourceCulture);
            }
        }

        public static string SwipeReplacementCard {
            get {
                return ResourceManager.GetString("SwipeReplacementCard", resourceCulture);
            }
        }

        public static string TableCannotBeFuture {
            get {
                return ResourceManager.GetString("TableCannotBeFuture", resourceCulture);
            }
        }

        public static string TemporarilyNotAvailable {
            get {
                return ResourceManager.GetString("TemporarilyNotAvailable", resourceCulture);
            }
        }

        public static string TenderChangeNotAllowed {
            get {
                return ResourceManager.GetString("TenderChangeNotAllowed", resourceCulture);
            }
        }

        public static string TenderNotActive {
            get {
                return ResourceManager.GetString("TenderNotActive", resourceCulture);
            }
        }

        public static string TenderNotValid {
            get {
                return ResourceManager.GetString("TenderNotValid", resourceCulture);
            }
        }

        public static string TerminalNotEligibleForOrderConfirmationDisplay {
            get {
                return ResourceManager.GetString("TerminalNotEligibleForOrderConfirmationDisplay", resourceCulture);
            }
        }

        public static string ThereAreNoSentItemsInTheKitchenToReprioritize {
            get {
                return ResourceManager.GetString("ThereAreNoSentItemsInTheKitchenToReprioritize", resourceCulture);
            }
        }

        public static string TillCheckedOutMustUndoCheckOut {
            get {
                return ResourceManager.GetString("TillCheckedOutMustUndoCheckOut", resourceCulture);
            }
        }

        public static string TillNumber {
            get {
                return ResourceManager.GetString("TillNumber", resourceCulture);
            }
        }

        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        public static string TimeCannotBeAfter {
            get {
                return ResourceManager.GetString("TimeCannotBeAfter", resourceCulture);
            }
        }

        public static string TimeCannotBeBefore {
            get {
                return ResourceManager.GetString("TimeCannotBeBefore", resourceCulture);
            }
        }

        public static string Tip {
            get {
                return ResourceManager.GetString("Tip", resourceCulture);
            }
        }

        public static string TipAmountAdjustedTo {
            get {
                return ResourceManager.GetString("TipAmountAdjustedTo", resourceCulture);
            }
        }

        public static string ToDriver {
            get {
                return ResourceManager.GetString("ToDriver", resourceCulture);
            }
        }

        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }

        public static string TokenizationCommunicationError {
            get {
                return ResourceManager.GetString("TokenizationCommunicationError", resourceCulture);
            }
        }

        public static string TokenizationError {
            get {
                return ResourceManager.GetString("TokenizationError", resourceCulture);
            }
        }

        public static string TokenizationUnknownError {
            get {
                return ResourceManager.GetString("TokenizationUnknownError", resourceCulture);
            }
        }

        public static string TrainingOrdersCannotBeFutureOrders {
            get {
                return ResourceManager.GetString("TrainingOrdersCannotBeFutureOrders", resourceCulture);
            }
        }

        public static string UnableToBreakCombo {
            get {
                return ResourceManager.GetString("UnableToBreakCombo", resourceCulture);
            }
        }

        public static string UnableToCreatePromotionCombo {
            get {
                return ResourceManager.GetString("UnableToCreatePromotionCombo", resourceCulture);
            }
        }

        public static string UnableToDeactivatePrepaidItem {
            get {
                return ResourceManager.GetString("UnableToDeactivatePrepaidItem", resourceCulture);
            }
        }

        public static string UnableToDeactivatePrepaidItems {
            get {
                return ResourceManager.GetString("UnableToDeactivatePrepaidItems", resourceCulture);
            }
        }

        public static string UnableToDecreaseItemSize {
            get {
                return ResourceManager.GetString("UnableToDecreaseItemSize", resourceCulture);
            }
        }

        public static string UnableToIncreaseItemSize {
            get {
                return ResourceManager.GetString("UnableToIncreaseItemSize", resourceCulture);
            }
        }

        public static string UnableToPreauthorizePrepaidItem {
            get {
                return ResourceManager.GetString("UnableToPreauthorizePrepaidItem", resourceCulture);
            }
        }

        public static string UnableToRepeatOrder {
            get {
                return ResourceManager.GetString("UnableToRepeatOrder", resourceCulture);
            }
        }

        public static string UnsentFutureOrderCannotBeClosed {
            get {
                return ResourceManager.GetString("UnsentFutureOrderCannotBeClosed", resourceCulture);
            }
        }

        public static string UnsupportedItemTypeChicken {
            get {
                return ResourceManager.GetString("UnsupportedItemTypeChicken", resourceCulture);
            }
        }

        public static string UnsupportedItemTypePizza {
            get {
                return ResourceManager.GetString("UnsupportedItemTypePizza", resourceCulture);
            }
        }

        public static string UseEmployeeDiscount {
            get {
                return ResourceManager.GetString("UseEmployeeDiscount", resourceCulture);
            }
        }

        public static string UserDoesConsent {
            get {
                return ResourceManager.GetString("UserDoesConsent", resourceCulture);
            }
        }

        public static string UserDoesNotConsent {
            get {
                return ResourceManager.GetString("UserDoesNotConsent", resourceCulture);
            }
        }

        public static string VoidItemsCannotBeReplaced {
            get {
                return ResourceManager.GetString("VoidItemsCannotBeReplaced", resourceCulture);
            }
        }

        public static string VoidItemsOnClosedOrder {
            get {
                return ResourceManager.GetString("VoidItemsOnClosedOrder", resourceCulture);
            }
        }

        public static string WeightMinimum {
            get {
                return ResourceManager.GetString("WeightMinimum", resourceCulture);
            }
        }

        public static string YouAreNotAssignedToCashDrawerOnThisRegister {
            get {
                return ResourceManager.GetString("YouAreNotAssignedToCashDrawerOnThisRegister", resourceCulture);
            }
        }

        public static string YouCannotChangeQuantitiesOnClosedOrder {
            get {
                return ResourceManager.GetString("YouCannotChangeQuantitiesOnClosedOrder", resourceCulture);
            }
        }

        public static string YouCannotUseQuantityGreaterThan {
            get {
                return ResourceManager.GetString("YouCannotUseQuantityGreaterThan", resourceCulture);
            }
        }

        public static string YouCannotVoidItemsOnAClosedOrder {
            get {
                return ResourceManager.GetString("YouCannotVoidItemsOnAClosedOrder", resourceCulture);
            }
        }

        public static string YouMustUndoCheckout {
            get {
                return ResourceManager.GetString("YouMustUndoCheckout", resourceCulture);
            }
        }

        public static string YourCurrentJob {
            get {
                return ResourceManager.GetString("YourCurrentJob", resourceCulture);
            }
        }

        public static string YourCurrentJobCannotProcessCashTransactions {
            get {
                return ResourceManager.GetString("YourCurrentJobCannotProcessCashTransactions", resourceCulture);
            }
        }
    

        public static string CardNotEnrolled2 {
            get {
                return ResourceManager.GetString("CardNotEnrolled2", resourceCulture);
            }
        }

        public static string RegisterOfflineNoSearchForCustomers {
            get {
                return ResourceManager.GetString("RegisterOfflineNoSearchForCustomers", resourceCulture);
            }
        }

        public static string RepeatOrderItemsSkipped {
            get {
                return ResourceManager.GetString("RepeatOrderItemsSkipped", resourceCulture);
            }
        }

        public static string PanelIdNotValid {
            get {
                return ResourceManager.GetString("PanelIdNotValid", resourceCulture);
            }
        }

        public static string SwipeCard {
            get {
                return ResourceManager.GetString("SwipeCard", resourceCulture);
            }
        }

        public static string EnterManagerPINForLoyaltyCard {
            get {
                return ResourceManager.GetString("EnterManagerPINForLoyaltyCard", resourceCulture);
            }
        }

        public static string CustomerCouldNotBeAssignedToOrder {
            get {
                return ResourceManager.GetString("CustomerCouldNotBeAssignedToOrder", resourceCulture);
            }
        }

        public static string HasRenewalFee {
            get {
                return ResourceManager.GetString("HasRenewalFee", resourceCulture);
            }
        }

        public static string NoBenefitsUntilRenewed {
            get {
                return ResourceManager.GetString("NoBenefitsUntilRenewed", resourceCulture);
            }
        }

        public static string HasEnrollmentFee {
            get {
                return ResourceManager.GetString("HasEnrollmentFee", resourceCulture);
            }
        }

        public static string NoBenefitsUntilEnrolled {
            get {
                return ResourceManager.GetString("NoBenefitsUntilEnrolled", resourceCulture);
            }
        }

        public static string WishToContinue {
            get {
                return ResourceManager.GetString("WishToContinue", resourceCulture);
            }
        }

        public static string LoyaltyCardDiscountNotApplied {
            get {
                return ResourceManager.GetString("LoyaltyCardDiscountNotApplied", resourceCulture);
            }
        }

        public static string NoConnectivityToMasterFunctionUnavailable {
            get {
                return ResourceManager.GetString("NoConnectivityToMasterFunctionUnavailable", resourceCulture);
            }
        }

        public static string RegisterOffline {
            get {
                return ResourceManager.GetString("RegisterOffline", resourceCulture);
            }
        }

        public static string SelectOcd {
            get {
                return ResourceManager.GetString("SelectOcd", resourceCulture);
            }
        }

        public static string ButtonBehaviorIsNotSupportedForModifiers {
            get {
                return ResourceManager.GetString("ButtonBehaviorIsNotSupportedForModifiers", resourceCulture);
            }
        }

        public static string EnterManagerPINToAapprove {
            get {
                return ResourceManager.GetString("EnterManagerPINToAapprove", resourceCulture);
            }
        }

        public static string NoLoyaltyCard {
            get {
                return ResourceManager.GetString("NoLoyaltyCard", resourceCulture);
            }
        }
    }
}
