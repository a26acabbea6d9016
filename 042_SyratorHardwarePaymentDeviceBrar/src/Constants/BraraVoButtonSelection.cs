namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// The possible return values of the BraraVo GetUserInput request.
    /// </summary>
    public class BraraVoButtonSelection
    {
        /// <summary>
        /// Times out waiting on user due to CTS screen timeout parameter.
        /// </summary>
        public const int ScreenTimeout = -1;

        /// <summary>
        /// The user explicitly cancels the action.
        /// </summary>
        public const int UserCancelled = 0;

        /// <summary>
        /// The first button was selected.
        /// </summary>
        public const int FirstButtonSelected = 1;

        /// <summary>
        /// The second button was selected.
        /// </summary>
        public const int SecondButtonSelected = 2;

        /// <summary>
        /// The third button was selected
        /// </summary>
        public const int ThirdButtonSelected = 3;
    }
}
