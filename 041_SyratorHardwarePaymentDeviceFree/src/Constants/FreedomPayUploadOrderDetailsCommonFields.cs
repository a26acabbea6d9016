/*
 * Field names, element ids and request paths for the beginTrans, endTrans, updateDisplay and
 * formEntry calls under /poi. Each endpoint comes in two forms, one prefixed with a workstation
 * and lane segment and one without.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayUploadOrderDetailsCommonFields
    {
        public const string ClearDisplay = "clearDisplay";
        public const string DisplayData = "displayData";
        public const string ScrollingLines = "scrollingLines";
        public const string Placeholders = "placeholders";
        public const string BeginTransRequest = "beginTransRequest";
        public const string BeginTransResponse = "beginTransResponse";
        /// <summary>
        /// Each lane template uses {0} twice, so string.Format with one argument puts the same
        /// value in both segments: string.Format(template, "4") gives
        /// "/wsid/4/lane/4/poi/beginTrans".
        /// </summary>
        public const string RequestPathWithLaneIdForBeginSession = "/wsid/{0}/lane/{0}/poi/beginTrans";
        public const string RequestPathWithLaneIdForEndSession = "/wsid/{0}/lane/{0}/poi/endTrans";
        public const string RequestPathWithLaneIdForUploadOrderDetails = "/wsid/{0}/lane/{0}/poi/updateDisplay";
        public const string RequestPathWithLaneIdForFormEntry = "/wsid/{0}/lane/{0}/poi/formEntry";
        /// <summary>
        /// The same four endpoints without the wsid and lane prefix, so they need no formatting.
        /// </summary>
        public const string RequestPathForBeginSession = "/poi/beginTrans";
        public const string RequestPathForEndSession = "/poi/endTrans";
        public const string RequestPathForUploadOrderDetails = "/poi/updateDisplay";
        public const string RequestPathForFormEntry = "/poi/formEntry";
        public const string Placeholder = "ph";
        public const string ElementId = "id";
        public const string Line = "line";
        public const string Value = "value";
        /// <summary>
        /// HEADER and the LABEL and AMOUNT ids are upper-case while Items, Subtotal, Tax and Total
        /// are mixed-case, so they must be used exactly as spelled.
        /// </summary>
        public const string Header = "HEADER";
        public const string Items = "Items";
        public const string Label1 = "LABEL1";
        public const string Label2 = "LABEL2";
        public const string Label3 = "LABEL3";
        public const string Subtotal = "Subtotal";
        public const string Tax = "Tax";
        public const string Total = "Total";
        public const string Amount1 = "AMOUNT1";
        public const string Amount2 = "AMOUNT2";
        public const string Amount3 = "AMOUNT3";
        public const string UpdateDisplayRequest = "updateDisplayRequest";
        public const string UpdateDisplayResponse = "updateDisplayResponse";
        public const string TranCookie = "tranCookie";
    }
}
