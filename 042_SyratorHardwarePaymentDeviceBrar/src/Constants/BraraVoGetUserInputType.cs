namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Number of the Braravo get user input types.
    /// </summary>
    public class BraraVoGetUserInputType
    {
        /// <summary>
        /// Alpha lnumeric input type.
        /// </summary>
        public const int AlphaNumeric = 1;

        /// <summary>
        /// Numeric input type.
        /// </summary>
        public const int Numeric = 2;

        /// <summary>
        /// Phone number input type.
        /// </summary>
        public const int PhoneNumber = 3;

        /// <summary>
        /// SSN number input type.
        /// </summary>
        public const int SSN = 4;
    }
}
