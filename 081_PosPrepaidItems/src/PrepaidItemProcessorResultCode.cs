/*
 * Outcome categories that a prepaid item processor result can report.
 */
namespace Pos.PrepaidItems
{
    public enum PrepaidItemProcessorResultCode
    {
        Success,
        Error,
        InvalidRequest,
        CommunicationError,
        ProcessorError
    };
}
