namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Allowed PIN lengths run from 3 to 12 digits inclusive, and the default of 4 lies within that
    /// range.
    /// </summary>
    public class PinConstants
    {
        /// <summary>
        /// Default value for PIN length
        /// </summary>
        public const int DefaultPinLength = 4;

        /// <summary>
        /// Maximum value for PIN length
        /// </summary>
        public const int MaximumPinLength = 12;

        /// <summary>
        /// Minimum value for PIN length
        /// </summary>
        public const int MinimumPinLength = 3;
    }
}
