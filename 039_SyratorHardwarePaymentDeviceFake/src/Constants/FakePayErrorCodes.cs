namespace Syrator.Hardware.PaymentDevice.FakePay.Constants
{
    /// <summary>
    /// The following table lists the errors that Freeway can return in the FreewayResponse object’s ErrorInfo
    /// member.
    /// </summary>
    public static class FakePayErrorCodes
    {
        /// <summary>
        /// The transaction has timed out and a reversal needs to be sent by the POS.
        /// </summary>
        public const int TimeoutReversal = 3000;

        /// <summary>
        /// The POS (Operational/Real-Time Interface) has encountered a problem while communicating
        /// with Freeway.
        /// </summary>
        public const int FreewayConnectionError = 3001;

        /// <summary>
        /// No workstation ID was specified.
        /// </summary>
        public const int NoWorkstationIDSpecified = 3002;

        /// <summary>
        /// The workstation ID is not known to the system.
        /// </summary>
        public const int WorkstationIDUnknown = 3003;

        /// <summary>
        /// The Operational/Real-Time Interface cannot handle the message it has been sent. Verify the
        /// calling sequence.
        /// </summary>
        public const int UnsupportedOperaMessage = 3004;

        /// <summary>
        /// The message does not contain fields required by Freeway.
        /// </summary>
        public const int MissingRequiredFields = 3005;

        /// <summary>
        /// Freeway cannot connect to its associated database. Check the database server.
        /// </summary>
        public const int FCCDatabaseAccessFailure = 3006;

        /// <summary>
        /// Freeway determined that the operation was not allowed. For example, the credit card was declined.
        /// </summary>
        public const int AuthorizationNotAllowed = 3007;

        /// <summary>
        /// Freeway encountered and internal error. Retry the transaction.
        /// </summary>
        public const int FCCInternalError = 3008;

        /// <summary>
        /// Freeway encountered an unexpected error while trying to communicate with the FCC Client.
        /// </summary>
        public const int FCCClientCommError = 3009;

        /// <summary>
        /// The operation could not be completed because the information in the request is not valid (for
        /// example, payment type is not supplied).
        /// </summary>
        public const int InvalidPOSRequest = 3010;

        /// <summary>
        /// The POS (Operational/Real-Time Interface) lost its connection with Freeway.
        /// </summary>
        public const int POSConnectionLost = 3011;

        /// <summary>
        /// Freeway encountered a generic error. This type of error is not different than 3009 or 3010 (or
        /// other errors). We have observed the “abnormal lane shutdown” case generating this type of
        /// error.
        /// </summary>
        public const int GenericError = 3012;

        /// <summary>
        /// The POS (Operational/Real-Time Interface) tried to send a second request to Freeway
        /// before the first one was completed.
        /// </summary>
        public const int MultipleFCCClientRequests = 3015;

        /// <summary>
        /// The card cancellation failed because the request ID was not found. This means that either timing
        /// was not right and the cancellation request came in after the operation completed, or the
        /// transaction is unknown to Freeway.
        /// </summary>
        public const int CancelFailure = 3018;

        /// <summary>
        /// The Freeway transaction record could not be found.
        /// </summary>
        public const int RequestIDNotFound = 3019;

        /// <summary>
        /// The fields in the request did not involve the correct data type for the requested operation.
        /// </summary>
        public const int BadlyFormattedRequest = 3020;

        /// <summary>
        /// The card was authorized by the offline support system.
        /// </summary>
        public const int OfflineAccept = 3021;

        /// <summary>
        /// The card was declined by the offline support system (for example, it is known bad).
        /// </summary>
        public const int OfflineDecline = 3022;

        /// <summary>
        /// The offline support system declined the card and forced the lane to go offline.
        /// </summary>
        public const int ForcedOffline = 3024;

        /// <summary>
        /// An error occurred during processing on the offline support system.
        /// </summary>
        public const int OfflineProcessingError = 3026;

        /// <summary>
        /// The offline support system does not allow the operation. For example, the lane cannot offline
        /// refund, can offline sell only limited amounts.
        /// </summary>
        public const int RequestNotAllowedOffline = 3027;

        /// <summary>
        /// Could not complete because the cardholder did not provide signature capture card.
        /// </summary>
        public const int SignatureRequest = 3028;

        /// <summary>
        /// The POS (Operational/Real-Time Interface) closed the client connection to Freeway.
        /// </summary>
        public const int ClosedClientConnection = 3029;

        /// <summary>
        /// The lane is busy. Please try again.
        /// </summary>
        public const int LaneTimout = 3030;

        /// <summary>
        /// Offline divers at its maximum number of days, so the system does not allow offline sales.
        /// </summary>
        public const int ExceedsMaxDaysOffline = 3042;

        /// <summary>
        /// Offline divers at its maximum offline amount, so the system does not allow offline sales.
        /// </summary>
        public const int ExceedsMaxAmountOffline = 3052;

        /// <summary>
        /// Problem while reading the card.
        /// </summary>
        public const int MsrLibNoResponse = 3102;

        /// <summary>
        /// No payment device is attached to the Freeway system.
        /// </summary>
        public const int NoDeviceAttached = 3120;

        /// <summary>
        /// Device error.
        /// </summary>
        public const int DeviceError = 3121;

        /// <summary>
        /// Network error.
        /// </summary>
        public const int NetworkError = 3122;

        /// <summary>
        /// Internal error locating the mapping in the Freeway system.
        /// </summary>
        public const int TokenError = 3123;

        /// <summary>
        /// EMV application blocked. The embedded EMV application on the card has been blocked.
        /// </summary>
        public const int EMVApplicationBlocked = 3124;

        /// <summary>
        /// Card blocked. The embedded EMV application on the card has been blocked.
        /// </summary>
        public const int CardBlocked = 3125;

        /// <summary>
        /// Chip decline. The application program running on the card declined the transaction.
        /// </summary>
        public const int ChipDecline = 3126;

        /// <summary>
        /// Bad card. The card is not a valid card.
        /// </summary>
        public const int BadCard = 3127;

        /// <summary>
        /// Device timeout. A lack of user interaction caused the EMV and pin processes to time out.
        /// </summary>
        public const int DeviceTimeout = 3128;

        /// <summary>
        /// Bad request. An internal error has occurred in the Freeway system because of bad parameter
        /// passing to the device drivers.
        /// </summary>
        public const int BadRequest = 3129;

        /// <summary>
        /// Driver error.
        /// </summary>
        public const int DriverError = 3130;

        /// <summary>
        /// Offline operation not allowed. The operation is not allowed in the given situation.
        /// </summary>
        public const int OfflineOperationNotAllowed = 3131;

        /// <summary>
        /// Invalid pin. The user has entered the wrong pin.
        /// </summary>
        public const int InvalidPIN = 3132;

        /// <summary>
        /// User cancel.
        /// </summary>
        public const int UserCancel = 3133;

        /// <summary>
        /// Card removed prematurely. The card was removed before the transaction finished.
        /// </summary>
        public const int CardRemovedPrematurely = 3134;

        /// <summary>
        /// Unknown error, or the driver returned a condition that is unknown to the POS (Operational
        /// /Real-Time Interface).
        /// </summary>
        public const int UnknownError = 3135;

        /// <summary>
        /// The device API has been consumed.
        /// </summary>
        public const int InternalError = 3136;

        /// <summary>
        /// The request was aborted.
        /// </summary>
        public const int Aborted = 3137;

        /// <summary>
        /// Error in the allowable ISO FALLBACK process.
        /// </summary>
        public const int Declined = 3138;

        /// <summary>
        /// Voice authentication required.
        /// </summary>
        public const int VoiceAuthRequired = 3139;

        /// <summary>
        /// Not supported. Returned when a feature is not supported by the device.
        /// </summary>
        public const int NotSupported = 3140;

        /// <summary>
        /// Device busy. Returned when the device is busy processing a previous request.
        /// </summary>
        public const int DeviceBusy = 3141;
    }
}
