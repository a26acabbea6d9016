using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Collection of the all default constants required to attached to the requests.
    /// </summary>
    public class DefaultConstants
    {
        /// <summary>
        /// The default value for AllowCancellations flag.
        /// Allows customer to cancel the transaction.
        /// Flag represents True if set to 1.
        /// </summary>
        public const int DefaultAllowCancellations = 0;

        /// <summary>
        /// The default value for AppId flag.
        /// ApplicationId that is used to define which Application ID signature to use for current stored procedure call version.
        /// </summary>
        public const string DefaultApplicationId = "1";

        /// <summary>
        /// The default value of country code.
        /// </summary>
        public const string DefaultCountryCode = "US";

        /// <summary>
        /// The default value for max input length.
        /// Maximum input length that the end customer is allowed to enter when searching for a customer account.
        /// </summary>
        public const int DefaultMaximumSearchInputLength = 30;

        /// <summary>
        /// The default value for min input length.
        /// Minimum input length that the end customer is allowed to enter when searching for a customer account.
        /// </summary>
        public const int DefaultMinimumSearchInputLength = 0;

        /// <summary>
        /// The default value for party name.
        /// </summary>
        public const string DefaultPartyName = "Tab";

        /// <summary>
        /// The default value for ScreenTimeout.
        /// If the system is to timeout waiting for results back from CTS/PED, 
        /// a TimeoutInMilliSeconds of 0, or not including the line, 
        /// in which case it will get a default of 80 seconds from CTS.
        /// </summary>
        public const int DefaultScreenTimeout = 240;

        /// <summary>
        /// Gets the max length of table number.
        /// </summary>
        public const int MaxTableNumberLength = 10;
    }
}
