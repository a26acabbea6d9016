namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Marker text for a message field that has no value yet.
    /// </summary>
    public class MessageConstants
    {
        /// <summary>
        /// Gets a default value for message.
        /// </summary>
        public const string NotSet = "Not Set";
    }
}
