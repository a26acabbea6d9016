namespace Pos.Windows.Resources {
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
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Windows.Resources.UserMessages", typeof(UserMessages).Assembly);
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

        public static string AllCombosMustBeCompletedToContinue {
            get {
                return ResourceManager.GetString("AllCombosMustBeCompletedToContinue", resourceCulture);
            }
        }

        public static string AlreadyClockedIn {
            get {
                return ResourceManager.GetString("AlreadyClockedIn", resourceCulture);
            }
        }

        public static string AnItemMustBeSelected {
            get {
                return ResourceManager.GetString("AnItemMustBeSelected", resourceCulture);
            }
        }

        public static string ApplicationMustClose {
            get {
                return ResourceManager.GetString("ApplicationMustClose", resourceCulture);
            }
        }

        public static string ApplicationMustRestart {
            get {
                return ResourceManager.GetString("ApplicationMustRestart", resourceCulture);
            }
        }

        public static string AskUserIfTheyWantToCancelTransferringParties {
            get {
                return ResourceManager.GetString("AskUserIfTheyWantToCancelTransferringParties", resourceCulture);
            }
        }

        public static string AssignedToCashDrawer {
            get {
                return ResourceManager.GetString("AssignedToCashDrawer", resourceCulture);
            }
        }

        public static string AssignedToDifferentCashDrawer {
            get {
                return ResourceManager.GetString("AssignedToDifferentCashDrawer", resourceCulture);
            }
        }

        public static string AutomaticallyAppliedDonationsCannotBeRemoved {
            get {
                return ResourceManager.GetString("AutomaticallyAppliedDonationsCannotBeRemoved", resourceCulture);
            }
        }

        public static string BreakDuringShift {
            get {
                return ResourceManager.GetString("BreakDuringShift", resourceCulture);
            }
        }

        public static string BreakStartDuringShift {
            get {
                return ResourceManager.GetString("BreakStartDuringShift", resourceCulture);
            }
        }

        public static string BusinessCalendarDateMismatch {
            get {
                return ResourceManager.GetString("BusinessCalendarDateMismatch", resourceCulture);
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

        public static string CannotLoginWithCard {
            get {
                return ResourceManager.GetString("CannotLoginWithCard", resourceCulture);
            }
        }

        public static string CannotLoginWithFinger {
            get {
                return ResourceManager.GetString("CannotLoginWithFinger", resourceCulture);
            }
        }

        public static string CannotLoginWithPin {
            get {
                return ResourceManager.GetString("CannotLoginWithPin", resourceCulture);
            }
        }

        public static string CannotRemoveSystemGeneratedDiscount {
            get {
                return ResourceManager.GetString("CannotRemoveSystemGeneratedDiscount", resourceCulture);
            }
        }

        public static string CannotSendRefund {
            get {
                return ResourceManager.GetString("CannotSendRefund", resourceCulture);
            }
        }

        public static string CannotSubstituteModifier {
            get {
                return ResourceManager.GetString("CannotSubstituteModifier", resourceCulture);
            }
        }

        public static string CannotUsePaymentTill {
            get {
                return ResourceManager.GetString("CannotUsePaymentTill", resourceCulture);
            }
        }

        public static string CantRemoveModifiersForSentOrder {
            get {
                return ResourceManager.GetString("CantRemoveModifiersForSentOrder", resourceCulture);
            }
        }

        public static string CashDrawerDeleted {
            get {
                return ResourceManager.GetString("CashDrawerDeleted", resourceCulture);
            }
        }

        public static string CashDrawerNotAssignedToCurrentUser {
            get {
                return ResourceManager.GetString("CashDrawerNotAssignedToCurrentUser", resourceCulture);
            }
        }

        public static string ChangeSystemTimePrivilegeName {
            get {
                return ResourceManager.GetString("ChangeSystemTimePrivilegeName", resourceCulture);
            }
        }

        public static string CheckIsClosed {
            get {
                return ResourceManager.GetString("CheckIsClosed", resourceCulture);
            }
        }

        public static string ClientAlreadyRunning {
            get {
                return ResourceManager.GetString("ClientAlreadyRunning", resourceCulture);
            }
        }

        public static string ClientFailedToInitialize {
            get {
                return ResourceManager.GetString("ClientFailedToInitialize", resourceCulture);
            }
        }

        public static string ClientIsUpgrading {
            get {
                return ResourceManager.GetString("ClientIsUpgrading", resourceCulture);
            }
        }

        public static string CommunicationWithServerTimedOut {
            get {
                return ResourceManager.GetString("CommunicationWithServerTimedOut", resourceCulture);
            }
        }

        public static string ConnectionToServerLost {
            get {
                return ResourceManager.GetString("ConnectionToServerLost", resourceCulture);
            }
        }

        public static string CouldNotBeFound {
            get {
                return ResourceManager.GetString("CouldNotBeFound", resourceCulture);
            }
        }

        public static string CrirticalStorageWarning {
            get {
                return ResourceManager.GetString("CrirticalStorageWarning", resourceCulture);
            }
        }

        public static string CustomerAccountDisabled {
            get {
                return ResourceManager.GetString("CustomerAccountDisabled", resourceCulture);
            }
        }

        public static string CustomerNotFound {
            get {
                return ResourceManager.GetString("CustomerNotFound", resourceCulture);
            }
        }

        public static string DelayingClientStartup {
            get {
                return ResourceManager.GetString("DelayingClientStartup", resourceCulture);
            }
        }

        public static string DiscountDeleted {
            get {
                return ResourceManager.GetString("DiscountDeleted", resourceCulture);
            }
        }

        public static string DiscountIsNotActive {
            get {
                return ResourceManager.GetString("DiscountIsNotActive", resourceCulture);
            }
        }

        public static string DiscountNotFound {
            get {
                return ResourceManager.GetString("DiscountNotFound", resourceCulture);
            }
        }

        public static string DiscountNotFoundOnOrder {
            get {
                return ResourceManager.GetString("DiscountNotFoundOnOrder", resourceCulture);
            }
        }

        public static string DownloadingUpgrade {
            get {
                return ResourceManager.GetString("DownloadingUpgrade", resourceCulture);
            }
        }

        public static string DrawerAlreadyAssigned {
            get {
                return ResourceManager.GetString("DrawerAlreadyAssigned", resourceCulture);
            }
        }

        public static string DrawerAlreadyPublic {
            get {
                return ResourceManager.GetString("DrawerAlreadyPublic", resourceCulture);
            }
        }

        public static string DrawerAssignedToInvalidEmployee {
            get {
                return ResourceManager.GetString("DrawerAssignedToInvalidEmployee", resourceCulture);
            }
        }

        public static string EODWithOpenOrders {
            get {
                return ResourceManager.GetString("EODWithOpenOrders", resourceCulture);
            }
        }

        public static string EmailAddressInUse {
            get {
                return ResourceManager.GetString("EmailAddressInUse", resourceCulture);
            }
        }

        public static string EmployeeAlreadyOnBreak {
            get {
                return ResourceManager.GetString("EmployeeAlreadyOnBreak", resourceCulture);
            }
        }

        public static string EmployeeCannotExecuteOrders {
            get {
                return ResourceManager.GetString("EmployeeCannotExecuteOrders", resourceCulture);
            }
        }

        public static string EmployeeLoggedIn {
            get {
                return ResourceManager.GetString("EmployeeLoggedIn", resourceCulture);
            }
        }

        public static string EmployeeLoggedInTo {
            get {
                return ResourceManager.GetString("EmployeeLoggedInTo", resourceCulture);
            }
        }

        public static string EmployeeNotClockedIn {
            get {
                return ResourceManager.GetString("EmployeeNotClockedIn", resourceCulture);
            }
        }

        public static string EmployeeNotFound {
            get {
                return ResourceManager.GetString("EmployeeNotFound", resourceCulture);
            }
        }

        public static string EmployeeNotOnBreak {
            get {
                return ResourceManager.GetString("EmployeeNotOnBreak", resourceCulture);
            }
        }

        public static string EmployeeTerminated {
            get {
                return ResourceManager.GetString("EmployeeTerminated", resourceCulture);
            }
        }

        public static string EndTimeCannotBeBeforeStartTime {
            get {
                return ResourceManager.GetString("EndTimeCannotBeBeforeStartTime", resourceCulture);
            }
        }

        public static string EnterValidPhoneNumber {
            get {
                return ResourceManager.GetString("EnterValidPhoneNumber", resourceCulture);
            }
        }

        public static string ErrorCreatingDeposit {
            get {
                return ResourceManager.GetString("ErrorCreatingDeposit", resourceCulture);
            }
        }

        public static string ExitDueToMultipleInstances {
            get {
                return ResourceManager.GetString("ExitDueToMultipleInstances", resourceCulture);
            }
        }

        public static string ForcefullyTerminatingOtherInstancesDueToTimerExpiration {
            get {
                return ResourceManager.GetString("ForcefullyTerminatingOtherInstancesDueToTimerExpiration", resourceCulture);
            }
        }

        public static string FutureOrderAlreadyInEditMode {
            get {
                return ResourceManager.GetString("FutureOrderAlreadyInEditMode", resourceCulture);
            }
        }

        public static string FutureOrderEdited {
            get {
                return ResourceManager.GetString("FutureOrderEdited", resourceCulture);
            }
        }

        public static string FutureOrderNotInEditMode {
            get {
                return ResourceManager.GetString("FutureOrderNotInEditMode", resourceCulture);
            }
        }

        public static string HouseAccountNotActive {
            get {
                return ResourceManager.GetString("HouseAccountNotActive", resourceCulture);
            }
        }

        public static string HouseAccountNotFound {
            get {
                return ResourceManager.GetString("HouseAccountNotFound", resourceCulture);
            }
        }

        public static string HouseAccountOverLimit {
            get {
                return ResourceManager.GetString("HouseAccountOverLimit", resourceCulture);
            }
        }
        
        public static string HouseAccountAutoCaptureFailed {
            get {
                return ResourceManager.GetString("HouseAccountAutoCaptureFailed", resourceCulture);
            }
        }
        
        public static string HouseAccountChargeNotAuthorized {
            get {
                return ResourceManager.GetString("HouseAccountChargeNotAuthorized", resourceCulture);
            }
        }

        public static string ImageNotFound {
            get {
                return ResourceManager.GetString("ImageNotFound", resourceCulture);
            }
        }

        public static string InStoreFrontendServiceError {
            get {
                return ResourceManager.GetString("InStoreFrontendServiceError", resourceCulture);
            }
        }

        public static string InstanceExists {
            get {
                return ResourceManager.GetString("InstanceExists", resourceCulture);
            }
        }

        public static string InvalidBusinessDate {
            get {
                return ResourceManager.GetString("InvalidBusinessDate", resourceCulture);
            }
        }

        public static string InvalidCardNumber {
            get {
                return ResourceManager.GetString("InvalidCardNumber", resourceCulture);
            }
        }

        public static string InvalidCashDrawer {
            get {
                return ResourceManager.GetString("InvalidCashDrawer", resourceCulture);
            }
        }

        public static string InvalidDate {
            get {
                return ResourceManager.GetString("InvalidDate", resourceCulture);
            }
        }

        public static string InvalidEmployee {
            get {
                return ResourceManager.GetString("InvalidEmployee", resourceCulture);
            }
        }

        public static string InvalidItemOnKitchenOrder {
            get {
                return ResourceManager.GetString("InvalidItemOnKitchenOrder", resourceCulture);
            }
        }

        public static string InvalidJob {
            get {
                return ResourceManager.GetString("InvalidJob", resourceCulture);
            }
        }

        public static string InvalidJob2 {
            get {
                return ResourceManager.GetString("InvalidJob2", resourceCulture);
            }
        }

        public static string InvalidKitchenOrder {
            get {
                return ResourceManager.GetString("InvalidKitchenOrder", resourceCulture);
            }
        }

        public static string InvalidLocalDateTime {
            get {
                return ResourceManager.GetString("InvalidLocalDateTime", resourceCulture);
            }
        }

        public static string InvalidPaymentAmount {
            get {
                return ResourceManager.GetString("InvalidPaymentAmount", resourceCulture);
            }
        }

        public static string InvalidReportType {
            get {
                return ResourceManager.GetString("InvalidReportType", resourceCulture);
            }
        }

        public static string InvalidRequest {
            get {
                return ResourceManager.GetString("InvalidRequest", resourceCulture);
            }
        }

        public static string InvalidSubstitutionFlow {
            get {
                return ResourceManager.GetString("InvalidSubstitutionFlow", resourceCulture);
            }
        }

        public static string InvalidTable {
            get {
                return ResourceManager.GetString("InvalidTable", resourceCulture);
            }
        }

        public static string InvalidTender {
            get {
                return ResourceManager.GetString("InvalidTender", resourceCulture);
            }
        }

        public static string InvalidTill {
            get {
                return ResourceManager.GetString("InvalidTill", resourceCulture);
            }
        }

        public static string ItemAlreadyHeld {
            get {
                return ResourceManager.GetString("ItemAlreadyHeld", resourceCulture);
            }
        }

        public static string ItemAlreadySentToKitchen {
            get {
                return ResourceManager.GetString("ItemAlreadySentToKitchen", resourceCulture);
            }
        }

        public static string ItemIsNotHeld {
            get {
                return ResourceManager.GetString("ItemIsNotHeld", resourceCulture);
            }
        }

        public static string ItemNotEligiblePromotion {
            get {
                return ResourceManager.GetString("ItemNotEligiblePromotion", resourceCulture);
            }
        }

        public static string ItemNotFound {
            get {
                return ResourceManager.GetString("ItemNotFound", resourceCulture);
            }
        }

        public static string ItemNotGiftCard {
            get {
                return ResourceManager.GetString("ItemNotGiftCard", resourceCulture);
            }
        }

        public static string JobNotValidForEmployee {
            get {
                return ResourceManager.GetString("JobNotValidForEmployee", resourceCulture);
            }
        }

        public static string LaneIsFull {
            get {
                return ResourceManager.GetString("LaneIsFull", resourceCulture);
            }
        }

        public static string LaneIsNotValid {
            get {
                return ResourceManager.GetString("LaneIsNotValid", resourceCulture);
            }
        }

        public static string LocationDisabled {
            get {
                return ResourceManager.GetString("LocationDisabled", resourceCulture);
            }
        }

        public static string LowStorageWarning {
            get {
                return ResourceManager.GetString("LowStorageWarning", resourceCulture);
            }
        }

        public static string LoyaltyAwardAlreadyRedeemed {
            get {
                return ResourceManager.GetString("LoyaltyAwardAlreadyRedeemed", resourceCulture);
            }
        }

        public static string MaxOrdersPerPartyReached {
            get {
                return ResourceManager.GetString("MaxOrdersPerPartyReached", resourceCulture);
            }
        }

        public static string MissingLibrary {
            get {
                return ResourceManager.GetString("MissingLibrary", resourceCulture);
            }
        }

        public static string Modifier {
            get {
                return ResourceManager.GetString("Modifier", resourceCulture);
            }
        }

        public static string Modifiers {
            get {
                return ResourceManager.GetString("Modifiers", resourceCulture);
            }
        }

        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        public static string MoreThanOnePosTenderFound {
            get {
                return ResourceManager.GetString("MoreThanOnePosTenderFound", resourceCulture);
            }
        }

        public static string NoBalanceDue {
            get {
                return ResourceManager.GetString("NoBalanceDue", resourceCulture);
            }
        }

        public static string NoBalanceIsDue {
            get {
                return ResourceManager.GetString("NoBalanceIsDue", resourceCulture);
            }
        }

        public static string NoCashDrawerAssignedAtTerminal {
            get {
                return ResourceManager.GetString("NoCashDrawerAssignedAtTerminal", resourceCulture);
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

        public static string NoCustomerInformationAvailable {
            get {
                return ResourceManager.GetString("NoCustomerInformationAvailable", resourceCulture);
            }
        }

        public static string NoCustomerIsAssigned {
            get {
                return ResourceManager.GetString("NoCustomerIsAssigned", resourceCulture);
            }
        }

        public static string NoGiftCardProcessorConfigured {
            get {
                return ResourceManager.GetString("NoGiftCardProcessorConfigured", resourceCulture);
            }
        }

        public static string NoInformationWhileOffline {
            get {
                return ResourceManager.GetString("NoInformationWhileOffline", resourceCulture);
            }
        }

        public static string NoItemSelected {
            get {
                return ResourceManager.GetString("NoItemSelected", resourceCulture);
            }
        }

        public static string NoItemsAreQualified {
            get {
                return ResourceManager.GetString("NoItemsAreQualified", resourceCulture);
            }
        }

        public static string NoLoyaltyWhenTraining {
            get {
                return ResourceManager.GetString("NoLoyaltyWhenTraining", resourceCulture);
            }
        }

        public static string NoMoreOfThisItemAvailable {
            get {
                return ResourceManager.GetString("NoMoreOfThisItemAvailable", resourceCulture);
            }
        }

        public static string NoTablesAvailable {
            get {
                return ResourceManager.GetString("NoTablesAvailable", resourceCulture);
            }
        }

        public static string NoTillAssignedToSelfBankingEmployee {
            get {
                return ResourceManager.GetString("NoTillAssignedToSelfBankingEmployee", resourceCulture);
            }
        }

        public static string NotAvailableInOfflineMode {
            get {
                return ResourceManager.GetString("NotAvailableInOfflineMode", resourceCulture);
            }
        }

        public static string OrderAlreadyExists {
            get {
                return ResourceManager.GetString("OrderAlreadyExists", resourceCulture);
            }
        }

        public static string OrderCannotApplyPayment {
            get {
                return ResourceManager.GetString("OrderCannotApplyPayment", resourceCulture);
            }
        }

        public static string OrderCannotBeClosedPaymentsNeedTill {
            get {
                return ResourceManager.GetString("OrderCannotBeClosedPaymentsNeedTill", resourceCulture);
            }
        }

        public static string OrderCannotReceivePayment {
            get {
                return ResourceManager.GetString("OrderCannotReceivePayment", resourceCulture);
            }
        }

        public static string OrderCombosAreNotFulfilled {
            get {
                return ResourceManager.GetString("OrderCombosAreNotFulfilled", resourceCulture);
            }
        }

        public static string OrderContainsDeferredItems {
            get {
                return ResourceManager.GetString("OrderContainsDeferredItems", resourceCulture);
            }
        }

        public static string OrderContainsDeferredOrderItems {
            get {
                return ResourceManager.GetString("OrderContainsDeferredOrderItems", resourceCulture);
            }
        }

        public static string OrderHasBalanceDue {
            get {
                return ResourceManager.GetString("OrderHasBalanceDue", resourceCulture);
            }
        }

        public static string OrderIsAlreadyOpen {
            get {
                return ResourceManager.GetString("OrderIsAlreadyOpen", resourceCulture);
            }
        }

        public static string OrderIsClosed {
            get {
                return ResourceManager.GetString("OrderIsClosed", resourceCulture);
            }
        }

        public static string OrderIsEmpty {
            get {
                return ResourceManager.GetString("OrderIsEmpty", resourceCulture);
            }
        }

        public static string OrderIsIneligibleForAutoSplit {
            get {
                return ResourceManager.GetString("OrderIsIneligibleForAutoSplit", resourceCulture);
            }
        }

        public static string OrderIsNotDeliveryOrder {
            get {
                return ResourceManager.GetString("OrderIsNotDeliveryOrder", resourceCulture);
            }
        }

        public static string OrderIsNotFutureOrder {
            get {
                return ResourceManager.GetString("OrderIsNotFutureOrder", resourceCulture);
            }
        }

        public static string OrderIsSent {
            get {
                return ResourceManager.GetString("OrderIsSent", resourceCulture);
            }
        }

        public static string OrderItemNotFound {
            get {
                return ResourceManager.GetString("OrderItemNotFound", resourceCulture);
            }
        }

        public static string OrderItemNotFound2 {
            get {
                return ResourceManager.GetString("OrderItemNotFound2", resourceCulture);
            }
        }

        public static string OrderListAuthorizationCode {
            get {
                return ResourceManager.GetString("OrderListAuthorizationCode", resourceCulture);
            }
        }

        public static string OrderLockedBy {
            get {
                return ResourceManager.GetString("OrderLockedBy", resourceCulture);
            }
        }

        public static string OrderNotFound {
            get {
                return ResourceManager.GetString("OrderNotFound", resourceCulture);
            }
        }

        public static string OrderOriginatingTerminalsNotConnected {
            get {
                return ResourceManager.GetString("OrderOriginatingTerminalsNotConnected", resourceCulture);
            }
        }

        public static string ParentItemNotFound {
            get {
                return ResourceManager.GetString("ParentItemNotFound", resourceCulture);
            }
        }

        public static string Party {
            get {
                return ResourceManager.GetString("Party", resourceCulture);
            }
        }

        public static string PartyAlreadyExists {
            get {
                return ResourceManager.GetString("PartyAlreadyExists", resourceCulture);
            }
        }

        public static string PartyIsClosed {
            get {
                return ResourceManager.GetString("PartyIsClosed", resourceCulture);
            }
        }

        public static string PartyIsTooLarge {
            get {
                return ResourceManager.GetString("PartyIsTooLarge", resourceCulture);
            }
        }

        public static string PartyIsTooSmall {
            get {
                return ResourceManager.GetString("PartyIsTooSmall", resourceCulture);
            }
        }

        public static string PartyNotFound {
            get {
                return ResourceManager.GetString("PartyNotFound", resourceCulture);
            }
        }

        public static string PaymentAmountBelowMinimumDepositAmount {
            get {
                return ResourceManager.GetString("PaymentAmountBelowMinimumDepositAmount", resourceCulture);
            }
        }

        public static string PaymentAmountExceedsFutureDateOrderBalance {
            get {
                return ResourceManager.GetString("PaymentAmountExceedsFutureDateOrderBalance", resourceCulture);
            }
        }

        public static string PleaseSelect {
            get {
                return ResourceManager.GetString("PleaseSelect", resourceCulture);
            }
        }

        public static string PosCardTypeNotFound {
            get {
                return ResourceManager.GetString("PosCardTypeNotFound", resourceCulture);
            }
        }

        public static string PosTenderNotFound {
            get {
                return ResourceManager.GetString("PosTenderNotFound", resourceCulture);
            }
        }

        public static string PrinterNotFound {
            get {
                return ResourceManager.GetString("PrinterNotFound", resourceCulture);
            }
        }

        public static string ProcessExists {
            get {
                return ResourceManager.GetString("ProcessExists", resourceCulture);
            }
        }

        public static string PromotionCodeAlreadyRedeemed {
            get {
                return ResourceManager.GetString("PromotionCodeAlreadyRedeemed", resourceCulture);
            }
        }

        public static string PromotionCodeDoesNotMatchPromotion {
            get {
                return ResourceManager.GetString("PromotionCodeDoesNotMatchPromotion", resourceCulture);
            }
        }

        public static string PromotionCodeInvalid {
            get {
                return ResourceManager.GetString("PromotionCodeInvalid", resourceCulture);
            }
        }

        public static string PromotionNotActive {
            get {
                return ResourceManager.GetString("PromotionNotActive", resourceCulture);
            }
        }

        public static string PromotionNotFound {
            get {
                return ResourceManager.GetString("PromotionNotFound", resourceCulture);
            }
        }

        public static string PromotionNotFound2 {
            get {
                return ResourceManager.GetString("PromotionNotFound2", resourceCulture);
            }
        }

        public static string PromotionProcessorNotConfigured {
            get {
                return ResourceManager.GetString("PromotionProcessorNotConfigured", resourceCulture);
            }
        }

        public static string RefundAlreadySentOrder {
            get {
                return ResourceManager.GetString("RefundAlreadySentOrder", resourceCulture);
            }
        }

        public static string RefundOrderHasSentItems {
            get {
                return ResourceManager.GetString("RefundOrderHasSentItems", resourceCulture);
            }
        }

        public static string RestrictedEventMessage {
            get {
                return ResourceManager.GetString("RestrictedEventMessage", resourceCulture);
            }
        }

        public static string RoundUpDonationAlreadyAdded {
            get {
                return ResourceManager.GetString("RoundUpDonationAlreadyAdded", resourceCulture);
            }
        }

        public static string RoundUpDonationNotActive {
            get {
                return ResourceManager.GetString("RoundUpDonationNotActive", resourceCulture);
            }
        }

        public static string Seat {
            get {
                return ResourceManager.GetString("Seat", resourceCulture);
            }
        }

        public static string SeatTransferAtTable {
            get {
                return ResourceManager.GetString("SeatTransferAtTable", resourceCulture);
            }
        }

        public static string SelectATable {
            get {
                return ResourceManager.GetString("SelectATable", resourceCulture);
            }
        }

        public static string SelectAppropriateModifier {
            get {
                return ResourceManager.GetString("SelectAppropriateModifier", resourceCulture);
            }
        }

        public static string SelectRefundReason {
            get {
                return ResourceManager.GetString("SelectRefundReason", resourceCulture);
            }
        }

        public static string SelectTill {
            get {
                return ResourceManager.GetString("SelectTill", resourceCulture);
            }
        }

        public static string ServerSessionEnded {
            get {
                return ResourceManager.GetString("ServerSessionEnded", resourceCulture);
            }
        }

        public static string ShiftNotFound {
            get {
                return ResourceManager.GetString("ShiftNotFound", resourceCulture);
            }
        }

        public static string ShiftOverlapsWithCurrentEmployeeShift {
            get {
                return ResourceManager.GetString("ShiftOverlapsWithCurrentEmployeeShift", resourceCulture);
            }
        }

        public static string ShiftOverlapsWithEmployeeShifts {
            get {
                return ResourceManager.GetString("ShiftOverlapsWithEmployeeShifts", resourceCulture);
            }
        }

        public static string SplitOrderAlreadyCreated {
            get {
                return ResourceManager.GetString("SplitOrderAlreadyCreated", resourceCulture);
            }
        }

        public static string TableAlreadyOpen {
            get {
                return ResourceManager.GetString("TableAlreadyOpen", resourceCulture);
            }
        }

        public static string TableAlreadySeated {
            get {
                return ResourceManager.GetString("TableAlreadySeated", resourceCulture);
            }
        }

        public static string TableHasOpenOrders {
            get {
                return ResourceManager.GetString("TableHasOpenOrders", resourceCulture);
            }
        }

        public static string TenderDoesNotAllowTips {
            get {
                return ResourceManager.GetString("TenderDoesNotAllowTips", resourceCulture);
            }
        }

        public static string TenderIsNotValidForDeposits {
            get {
                return ResourceManager.GetString("TenderIsNotValidForDeposits", resourceCulture);
            }
        }

        public static string TenderNotActive {
            get {
                return ResourceManager.GetString("TenderNotActive", resourceCulture);
            }
        }

        public static string TerminalNotConnected {
            get {
                return ResourceManager.GetString("TerminalNotConnected", resourceCulture);
            }
        }

        public static string TillNumber {
            get {
                return ResourceManager.GetString("TillNumber", resourceCulture);
            }
        }

        public static string TooManyItemsSelected {
            get {
                return ResourceManager.GetString("TooManyItemsSelected", resourceCulture);
            }
        }

        public static string TrainingOnlyCashPaymentsAllowed {
            get {
                return ResourceManager.GetString("TrainingOnlyCashPaymentsAllowed", resourceCulture);
            }
        }

        public static string UnexpectedHostError {
            get {
                return ResourceManager.GetString("UnexpectedHostError", resourceCulture);
            }
        }

        public static string UnhandledDispatcherException {
            get {
                return ResourceManager.GetString("UnhandledDispatcherException", resourceCulture);
            }
        }

        public static string UnhandledException {
            get {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }

        public static string UnhandledExceptionDuringTermination {
            get {
                return ResourceManager.GetString("UnhandledExceptionDuringTermination", resourceCulture);
            }
        }

        public static string UserSystemTimeRightRequired {
            get {
                return ResourceManager.GetString("UserSystemTimeRightRequired", resourceCulture);
            }
        }

        public static string WaitUntilOnlyInstance {
            get {
                return ResourceManager.GetString("WaitUntilOnlyInstance", resourceCulture);
            }
        }

        public static string YouAreNotAssignedToCashDrawerOnThisRegister {
            get {
                return ResourceManager.GetString("YouAreNotAssignedToCashDrawerOnThisRegister", resourceCulture);
            }
        }

        public static string YouMustUndoCheckout {
            get {
                return ResourceManager.GetString("YouMustUndoCheckout", resourceCulture);
            }
        }

        public static string YouNeedToCheckoutFirst {
            get {
                return ResourceManager.GetString("YouNeedToCheckoutFirst", resourceCulture);
            }
        }

        public static string YourCurrentJobCannotProcessCashTransactions {
            get {
                return ResourceManager.GetString("YourCurrentJobCannotProcessCashTransactions", resourceCulture);
            }
        }

        public static string OnFirstOrder {
            get {
                return ResourceManager.GetString("OnFirstOrder", resourceCulture);
            }
        }

        public static string OnNewestOrder {
            get {
                return ResourceManager.GetString("OnNewestOrder", resourceCulture);
            }
        }

        public static string OnNewOrder {
            get {
                return ResourceManager.GetString("OnNewOrder", resourceCulture);
            }
        }

        public static string OZ {
            get {
                return ResourceManager.GetString("OZ", resourceCulture);
            }
        }

        public static string LB {
            get {
                return ResourceManager.GetString("LB", resourceCulture);
            }
        }
    }
}
