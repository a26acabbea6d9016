/*
 * Holds the string names of request tags and of request options and flags used in DC Direct
 * requests, each kept as a compile-time constant.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Constants
{
    /// <summary>
    /// DC Direct Request Constants 
    /// </summary>
    internal class RequestConstants
    {
        #region Request Tags
        /// <summary>
        /// Tag names, kept apart from the options and flags below; each value is identical to its
        /// field name.
        /// </summary>
        public const string SuggestivePrompt = "SuggestivePrompt";
        public const string RecordNumberRequested = "RecordNumberRequested";
        public const string TokenRequested = "TokenRequested";
        public const string CardholderName = "CardholderName";
        public const string Prompt = "Prompt";
        public const string Allow = "Allow";
        public const string Disallow = "Disallow";
        public const string Allow_V2 = "Allow_V2";
        #endregion

        #region Request Options & Flags
        /// <summary>
        /// Option and flag names; as with the tags, each value equals its field name.
        /// </summary>
        public const string RecordNumber = "RecordNumber";
        public const string AcquirerReferenceData = "AcquirerReferenceData";
        public const string ProcessData = "ProcessData";
        public const string UserTrace = "UserTrace";
        #endregion
    }
}
