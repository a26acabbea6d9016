/*
 * Four string constants that name the outcome of processing a message, from Success through
 * Critical.
 */
namespace Pos.Register.Messaging.Contracts
{
    public static class MessageProcessedStatus
    {
        public const string Critical = "Critical";
        public const string Fail = "Fail";
        public const string PartialSuccess = "PartialSuccess";
        public const string Success = "Success";
    }
}
