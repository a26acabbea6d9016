/*
 * Lists six outcomes; Success comes first, so it is the value of default(ResultCode).
 */
namespace Syrator.Messaging.Sqs
{
    public enum ResultCode
    {
        Success,
        InternalError,
        InvalidMessage,
        Filtered,
        Defer,
        NotSupported
    }
}
