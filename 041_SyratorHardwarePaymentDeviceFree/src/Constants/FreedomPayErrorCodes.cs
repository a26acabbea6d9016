/*
 * Numeric FreedomPay error codes as int constants, in a block from 3000 to 3052 and a second block
 * from 3102 to 3141. The numbering has gaps, so a code's meaning can't be found by counting from
 * the start, and a value with no constant here matches none of these names.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayErrorCodes
    {
        public const int TimeoutReversal = 3000;

        public const int FreewayConnectionError = 3001;

        public const int NoWorkstationIDSpecified = 3002;

        public const int WorkstationIDUnknown = 3003;

        public const int UnsupportedOperaMessage = 3004;

        public const int MissingRequiredFields = 3005;

        public const int FCCDatabaseAccessFailure = 3006;

        public const int AuthorizationNotAllowed = 3007;

        public const int FCCInternalError = 3008;

        public const int FCCClientCommError = 3009;

        public const int InvalidPOSRequest = 3010;

        public const int POSConnectionLost = 3011;

        public const int GenericError = 3012;

        /// <summary>
        /// 3013 and 3014 have no constant, so the list jumps from 3012 to 3015.
        /// </summary>
        public const int MultipleFCCClientRequests = 3015;

        /// <summary>
        /// 3016 and 3017 are skipped as well; the next code is 3018.
        /// </summary>
        public const int CancelFailure = 3018;

        public const int RequestIDNotFound = 3019;

        public const int BadlyFormattedRequest = 3020;

        public const int OfflineAccept = 3021;

        public const int OfflineDecline = 3022;

        /// <summary>
        /// 3023 has no constant, so this follows 3022 directly.
        /// </summary>
        public const int ForcedOffline = 3024;

        /// <summary>
        /// 3025 is skipped too.
        /// </summary>
        public const int OfflineProcessingError = 3026;

        public const int RequestNotAllowedOffline = 3027;

        public const int SignatureRequest = 3028;

        public const int ClosedClientConnection = 3029;

        public const int LaneTimout = 3030;

        /// <summary>
        /// The last two codes of the first block step by ten: 3042, then 3052.
        /// </summary>
        public const int ExceedsMaxDaysOffline = 3042;

        public const int ExceedsMaxAmountOffline = 3052;

        /// <summary>
        /// The second block starts at 3102; from 3120 through 3141 every number has a constant.
        /// </summary>
        public const int MsrLibNoResponse = 3102;

        public const int NoDeviceAttached = 3120;

        public const int DeviceError = 3121;

        public const int NetworkError = 3122;

        public const int TokenError = 3123;

        public const int EMVApplicationBlocked = 3124;

        public const int CardBlocked = 3125;

        public const int ChipDecline = 3126;

        public const int BadCard = 3127;

        public const int DeviceTimeout = 3128;

        public const int BadRequest = 3129;

        public const int DriverError = 3130;

        public const int OfflineOperationNotAllowed = 3131;

        public const int InvalidPIN = 3132;

        public const int UserCancel = 3133;

        public const int CardRemovedPrematurely = 3134;

        public const int UnknownError = 3135;

        public const int InternalError = 3136;

        public const int Aborted = 3137;

        public const int Declined = 3138;

        public const int VoiceAuthRequired = 3139;

        public const int NotSupported = 3140;

        public const int DeviceBusy = 3141;
    }
}
