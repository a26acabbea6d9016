namespace Pos.Windows.Resources {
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
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Windows.Resources.EditorCaptions", typeof(EditorCaptions).Assembly);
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

        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }

        public static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }

        public static string OrderList_BalanceDue {
            get {
                return ResourceManager.GetString("OrderList_BalanceDue", resourceCulture);
            }
        }

        public static string OrderList_ChangeDue {
            get {
                return ResourceManager.GetString("OrderList_ChangeDue", resourceCulture);
            }
        }

        public static string PagerNumber {
            get {
                return ResourceManager.GetString("PagerNumber", resourceCulture);
            }
        }
    }
}
