namespace Pos
{
    /// <summary>
    /// Default options for customer marketing
    /// </summary>
    public enum DefaultMarketingOptions : byte
    {
        /// <summary>
        /// Setting used for customers is used and customers are opted in for marketing
        /// </summary>
        AutoOptInByDefault,

        /// <summary>
        /// Setting used for customers is used and customers are not opted in until a post registration prompt is completed.
        /// </summary>
        AutoOptInAfterRegistration,

        /// <summary>
        /// Setting used for customers is used and customers are not prompted to opt in during registration.
        /// </summary>
        NeverAutoOptIn,
        None,
        Text,
        SpeechOutput,
        OptIn,
        OptOut,
    }
}
