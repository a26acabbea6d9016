/*
 * Result of an error report, where Success is set once in the constructor.
 */
namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public class ReportCriticalErrorsReply
    {
        public bool Success { get; }

        public ReportCriticalErrorsReply(bool success)
        {
            Success = success;
        }
    }
}
