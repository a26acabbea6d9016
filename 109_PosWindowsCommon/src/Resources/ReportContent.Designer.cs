namespace Pos.Windows.Common.Resources {
    /// <summary>
    ///   The strings of ReportContent.resx beside this file (receipt and void-slip texts), looked up for the current UI culture.
    /// </summary>
    public class ReportContent {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ReportContent() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Windows.Common.Resources.ReportContent", typeof(ReportContent).Assembly);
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

        public static string AgreeToPayAbove {
            get {
                return ResourceManager.GetString("AgreeToPayAbove", resourceCulture);
            }
        }

        public static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }

        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }

        public static string CreditRefund {
            get {
                return ResourceManager.GetString("CreditRefund", resourceCulture);
            }
        }

        public static string CreditSale {
            get {
                return ResourceManager.GetString("CreditSale", resourceCulture);
            }
        }

        public static string DebitRefund {
            get {
                return ResourceManager.GetString("DebitRefund", resourceCulture);
            }
        }

        public static string DebitSale {
            get {
                return ResourceManager.GetString("DebitSale", resourceCulture);
            }
        }

        public static string EbtRefund {
            get {
                return ResourceManager.GetString("EbtRefund", resourceCulture);
            }
        }

        public static string EbtSale {
            get {
                return ResourceManager.GetString("EbtSale", resourceCulture);
            }
        }

        public static string GiftCardRefund {
            get {
                return ResourceManager.GetString("GiftCardRefund", resourceCulture);
            }
        }

        public static string GiftCardSale {
            get {
                return ResourceManager.GetString("GiftCardSale", resourceCulture);
            }
        }

        public static string ReceiptAccount {
            get {
                return ResourceManager.GetString("ReceiptAccount", resourceCulture);
            }
        }

        public static string ReceiptAuthorization {
            get {
                return ResourceManager.GetString("ReceiptAuthorization", resourceCulture);
            }
        }

        public static string ReceiptCardNumber {
            get {
                return ResourceManager.GetString("ReceiptCardNumber", resourceCulture);
            }
        }

        public static string ReceiptEmployee {
            get {
                return ResourceManager.GetString("ReceiptEmployee", resourceCulture);
            }
        }

        public static string ReceiptOrderId {
            get {
                return ResourceManager.GetString("ReceiptOrderId", resourceCulture);
            }
        }

        public static string ReceiptProcessedBy {
            get {
                return ResourceManager.GetString("ReceiptProcessedBy", resourceCulture);
            }
        }

        public static string ReceiptToken {
            get {
                return ResourceManager.GetString("ReceiptToken", resourceCulture);
            }
        }

        public static string ReceiptVoidAmount {
            get {
                return ResourceManager.GetString("ReceiptVoidAmount", resourceCulture);
            }
        }

        public static string Refund {
            get {
                return ResourceManager.GetString("Refund", resourceCulture);
            }
        }

        public static string Sale {
            get {
                return ResourceManager.GetString("Sale", resourceCulture);
            }
        }

        public static string SignatureLine {
            get {
                return ResourceManager.GetString("SignatureLine", resourceCulture);
            }
        }

        public static string TotalItems {
            get {
                return ResourceManager.GetString("TotalItems", resourceCulture);
            }
        }

        public static string TotalAmountAccording {
            get {
                return ResourceManager.GetString("TotalAmountAccording", resourceCulture);
            }
        }
    }
}
