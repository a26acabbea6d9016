/*
 * Five-digit response code strings: one shared Approved value, plus failure codes grouped by
 * source class. The same meaning has a different code in each group; for example, Declined is
 * 30008 under Beltetra, 20006 under Processor and 10006 under GaldeNoHost. A check must therefore
 * use the constant from the matching group.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public static class ResponseCodes
    {
        public const string Approved = "00000";

        public static class WindowsAdsdk
        {
            public const string FailedRequestValidation = "40001";
            public const string CommunicationError = "40002";
            public const string TransactionTimedOut = "40003";
        }

        public static class Beltetra
        {
            public const string CommunicationError = "30004";
            public const string Declined = "30008";
            public const string TransactionTimedOut = "30003";
            public const string ScreenTimedOut = "30002";
            public const string OfflineInvalidPassCode = "30022";
            public const string IssuerAuthFailed = "30073";
        }

        public static class Processor
        {
            public const string Declined = "20006";
        }

        public static class GaldeNoHost
        {
            public const string Declined = "10006";
        }
    }
}
