namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Response codes returned by Telbedor...
    /// </summary>
    public static class ResponseCodes
    {
        /// <summary>
        /// Approved response code for transaction
        /// </summary>
        public const string Approved = "00000";

        /// <summary>
        /// First two letters of return code are added to Telbedor 16 character ticket number to mark the transaction offline. 
        /// </summary>
        public const string OfflinePrefix = "OL";

        /// <summary>
        /// First letter of return code is added to Telbedor 16 character ticket number to mark the transaction offline. 
        /// </summary>
        public const string OfflineTelbedorTicketNumberPrefix = "O";

        /// <summary>
        /// Processing of EBT Food request
        /// </summary>
        public const string EBTFood = "EBF";

        /// <summary>
        /// Processing of EBT Cash request
        /// </summary>
        public const string EBTCash = "EBC";

        /// <summary>
        /// Response codes for GaldeNoHost Errors
        /// </summary>
        public static class GaldeNoHost
        {
            /// <summary>
            /// Processing failed
            /// </summary>
            public const string Declined = "10006";
        }

        /// <summary>
        /// Response codes for cardholder errors
        /// </summary>
        public static class Beltetra
        {
            /// <summary>
            /// The transaction has been cancelled by the merchant or service.
            /// </summary>
            public const string TransactionCancelled = "30001";

            /// <summary>
            /// The device failed to make communication with the host.Your Front-end is unable to communicate to the Certification Tool Suite component.Please check your connection and try again.
            /// </summary>
            public const string CommunicationError = "30004";

            /// <summary>
            /// The request is an invalid format.
            /// </summary>
            public const string Invalid_POS_Request_Format = "30006";

            /// <summary>
            /// The issuer declines the transaction.
            /// </summary>
            public const string Declined = "30008";

            /// <summary>
            /// Cannot authenticate with issuer.
            /// </summary>
            public const string IssuerAuthFailed = "30073";

            /// <summary>
            /// Cardholder-range code returned when an offline passcode check fails.
            /// </summary>
            public const string OfflineInvalidPassCode = "30022";

            /// <summary>
            /// Wait for account linked selection timed out.
            /// </summary>
            public const string ScreenTimedOut = "30002";

            /// <summary>
            /// Transaction timed out.
            /// </summary>
            public const string TransactionTimedOut = "30003";

            /// <summary>
            /// Cardholder-range code reporting that the payment was not applied.
            /// </summary>
            public const string PaymentNotApplied = "30216";
        }

        /// <summary>
        /// Response codes for Processor Errors
        /// </summary>
        public static class Processor
        {
            /// <summary>
            /// Processing failed
            /// </summary>
            public const string Declined = "20006";
        }

        /// <summary>
        /// Response codes returned by the ADSDK
        /// </summary>
        public static class WindowsAdsdk
        {
            /// <summary>
            /// Unable to communicate with the payment device.
            /// </summary>
            public const string CommunicationError = "40002";

            /// <summary>
            /// FailedRequestValidation
            /// </summary>
            public const string FailedRequestValidation = "40001";

            /// <summary>
            /// Transaction timed out.
            /// </summary>
            public const string TransactionTimedOut = "40003";
        }
    }
}
