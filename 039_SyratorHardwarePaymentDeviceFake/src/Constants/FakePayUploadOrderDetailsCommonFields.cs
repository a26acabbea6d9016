namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// Provides commonly used field names UploadOrderDetails
    /// </summary>
    public static class FakePayUploadOrderDetailsCommonFields
    {
        /// <summary>
        /// Clear display
        /// </summary>
        public const string ClearDisplay = "clearDisplay";
        /// <summary>
        /// Display data
        /// </summary>
        public const string DisplayData = "displayData";
        /// <summary>
        /// Scrolling lines
        /// </summary>
        public const string ScrollingLines = "scrollingLines";
        /// <summary>
        /// Placeholders
        /// </summary>
        public const string Placeholders = "placeholders";
        /// <summary>
        /// Begin trans request
        /// </summary>
        public const string BeginTransRequest = "beginTransRequest";
        /// <summary>
        /// Begin trans response
        /// </summary>
        public const string BeginTransResponse = "beginTransResponse";
        /// <summary>
        /// Request path for begin session
        /// </summary>
        public const string RequestPathForBeginSession = "/wsid/{0}/lane/{0}/poi/beginTrans";
        /// <summary>
        /// Request path for end session
        /// </summary>
        public const string RequestPathForEndSession = "/wsid/{0}/lane/{0}/poi/endTrans";
        /// <summary>
        /// Request path for upload order details
        /// </summary>
        public const string RequestPathForUploadOrderDetails = "/wsid/{0}/lane/{0}/poi/updateDisplay";
        /// <summary>
        /// Request path for form entry
        /// </summary>
        public const string RequestPathForFormEntry = "/wsid/{0}/lane/{0}/poi/formEntry";
        /// <summary>
        /// Placeholder
        /// </summary>
        public const string Placeholder = "ph";
        /// <summary>
        /// Element id
        /// </summary>
        public const string ElementId = "id";
        /// <summary>
        /// Line
        /// </summary>
        public const string Line = "line";
        /// <summary>
        /// Value
        /// </summary>
        public const string Value = "value";
        /// <summary>
        /// Header
        /// </summary>
        public const string Header = "HEADER";
        /// <summary>
        /// Items
        /// </summary>
        public const string Items = "Items";
        /// <summary>
        /// Label 1
        /// </summary>
        public const string Label1 = "LABEL1";
        /// <summary>
        /// Label 2
        /// </summary>
        public const string Label2 = "LABEL2";
        /// <summary>
        /// Label 3
        /// </summary>
        public const string Label3 = "LABEL3";
        /// <summary>
        /// Subtotal
        /// </summary>
        public const string Subtotal = "Subtotal";
        /// <summary>
        /// Tax
        /// </summary>
        public const string Tax = "Tax";
        /// <summary>
        /// Total
        /// </summary>
        public const string Total = "Total";
        /// <summary>
        /// Amount 1
        /// </summary>
        public const string Amount1 = "AMOUNT1";
        /// <summary>
        /// Amount 2
        /// </summary>
        public const string Amount2 = "AMOUNT2";
        /// <summary>
        /// Amount 3
        /// </summary>
        public const string Amount3 = "AMOUNT3";
        /// <summary>
        /// Update display request
        /// </summary>
        public const string UpdateDisplayRequest = "updateDisplayRequest";
        /// <summary>
        /// Update display response
        /// </summary>
        public const string UpdateDisplayResponse = "updateDisplayResponse";
        /// <summary>
        /// Tran cookie
        /// </summary>
        public const string TranCookie = "tranCookie";
    }
}
