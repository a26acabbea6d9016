namespace Pos.Windows.CustomControls.Constants
{
    /// <summary>
    /// User Configuration Control Constants
    /// </summary>
    public static class UserDefinedControlConstants
    {
        /// <summary>
        /// The check mark
        /// </summary>
        public const string CheckMarkImageSource = "/Enterprise;component/Assets/CheckMark_128.png";

        /// <summary>
        /// The not convo
        /// </summary>
        public const string NotConvoImageSource = "/Enterprise;component/Assets/NotConvo_128.png";

        /// <summary>
        /// The not sign
        /// </summary>
        public const string NotSignImageSource = "/Enterprise;component/Assets/NotSign_128.png";
    }
}
