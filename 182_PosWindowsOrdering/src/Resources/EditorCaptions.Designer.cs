namespace Pos.Windows.Ordering.Resources {
    /// <summary>
    ///   The strings of EditorCaptions.resx beside this file, looked up for the current UI culture.
    /// </summary>
    public class EditorCaptions {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal EditorCaptions() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Windows.Ordering.Resources.EditorCaptions", typeof(EditorCaptions).Assembly);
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

        public static string ASAP {
            get {
                return ResourceManager.GetString("ASAP", resourceCulture);
            }
        }

        public static string Activity {
            get {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }

        public static string BalanceDue {
            get {
                return ResourceManager.GetString("BalanceDue", resourceCulture);
            }
        }

        public static string Both {
            get {
                return ResourceManager.GetString("Both", resourceCulture);
            }
        }

        public static string BreakStartOrEnd {
            get {
                return ResourceManager.GetString("BreakStartOrEnd", resourceCulture);
            }
        }

        public static string BreakStartOrEndInstructions {
            get {
                return ResourceManager.GetString("BreakStartOrEndInstructions", resourceCulture);
            }
        }

        public static string ChangeDue {
            get {
                return ResourceManager.GetString("ChangeDue", resourceCulture);
            }
        }

        public static string ChangeDue2 {
            get {
                return ResourceManager.GetString("ChangeDue2", resourceCulture);
            }
        }

        public static string ClockInOrOut {
            get {
                return ResourceManager.GetString("ClockInOrOut", resourceCulture);
            }
        }

        public static string ClockInOrOutInstructions {
            get {
                return ResourceManager.GetString("ClockInOrOutInstructions", resourceCulture);
            }
        }

        public static string ComboComponentNotFound {
            get {
                return ResourceManager.GetString("ComboComponentNotFound", resourceCulture);
            }
        }

        public static string CreditCard {
            get {
                return ResourceManager.GetString("CreditCard", resourceCulture);
            }
        }

        public static string DateTime {
            get {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }

        public static string Earned {
            get {
                return ResourceManager.GetString("Earned", resourceCulture);
            }
        }

        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        public static string Employee {
            get {
                return ResourceManager.GetString("Employee", resourceCulture);
            }
        }

        public static string EmployeeReverficationInstructions {
            get {
                return ResourceManager.GetString("EmployeeReverficationInstructions", resourceCulture);
            }
        }

        public static string EmployeeReverification {
            get {
                return ResourceManager.GetString("EmployeeReverification", resourceCulture);
            }
        }

        public static string EnterDiscountAmount {
            get {
                return ResourceManager.GetString("EnterDiscountAmount", resourceCulture);
            }
        }

        public static string EnterItemPrice {
            get {
                return ResourceManager.GetString("EnterItemPrice", resourceCulture);
            }
        }

        public static string Exp {
            get {
                return ResourceManager.GetString("Exp", resourceCulture);
            }
        }

        public static string GiftCard {
            get {
                return ResourceManager.GetString("GiftCard", resourceCulture);
            }
        }

        public static string GiftCertificate {
            get {
                return ResourceManager.GetString("GiftCertificate", resourceCulture);
            }
        }

        public static string HouseAccount {
            get {
                return ResourceManager.GetString("HouseAccount", resourceCulture);
            }
        }

        public static string LeadTime {
            get {
                return ResourceManager.GetString("LeadTime", resourceCulture);
            }
        }

        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        public static string LogInOrOut {
            get {
                return ResourceManager.GetString("LogInOrOut", resourceCulture);
            }
        }

        public static string LogInOrOutInstructions {
            get {
                return ResourceManager.GetString("LogInOrOutInstructions", resourceCulture);
            }
        }

        public static string LoyaltyCard {
            get {
                return ResourceManager.GetString("LoyaltyCard", resourceCulture);
            }
        }

        public static string NoReceipt {
            get {
                return ResourceManager.GetString("NoReceipt", resourceCulture);
            }
        }

        public static string OrderID {
            get {
                return ResourceManager.GetString("OrderID", resourceCulture);
            }
        }

        public static string OrderNumber {
            get {
                return ResourceManager.GetString("OrderNumber", resourceCulture);
            }
        }

        public static string OrderTotal {
            get {
                return ResourceManager.GetString("OrderTotal", resourceCulture);
            }
        }

        public static string Orders2 {
            get {
                return ResourceManager.GetString("Orders2", resourceCulture);
            }
        }

        public static string Plan {
            get {
                return ResourceManager.GetString("Plan", resourceCulture);
            }
        }

        public static string PleaseSelectBalanceType {
            get {
                return ResourceManager.GetString("PleaseSelectBalanceType", resourceCulture);
            }
        }

        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }

        public static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }

        public static string Redeemed {
            get {
                return ResourceManager.GetString("Redeemed", resourceCulture);
            }
        }

        public static string Reward {
            get {
                return ResourceManager.GetString("Reward", resourceCulture);
            }
        }

        public static string Rewards {
            get {
                return ResourceManager.GetString("Rewards", resourceCulture);
            }
        }

        public static string Rounding {
            get {
                return ResourceManager.GetString("Rounding", resourceCulture);
            }
        }

        public static string Seat {
            get {
                return ResourceManager.GetString("Seat", resourceCulture);
            }
        }

        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptBtnCustomTip {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptBtnCustomTip", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptBtnNoTip {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptBtnNoTip", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptLblTip {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptLblTip", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptNoSignatureErrorMsg {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptNoSignatureErrorMsg", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptOrderCompleteMsg {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptOrderCompleteMsg", resourceCulture);
            }
        }

        public static string TipAndSigaturePromptPaymentDeviceNotSupportedErr {
            get {
                return ResourceManager.GetString("TipAndSigaturePromptPaymentDeviceNotSupportedErr", resourceCulture);
            }
        }

        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }

        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }

        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
    

        public static string CustomerLookup {
            get {
                return ResourceManager.GetString("CustomerLookup", resourceCulture);
            }
        }
    }
}
