/*
 * Carries a reply's integer result code and optional text.
 */
namespace Syrator.Messaging.Sqs
{
    public class MessageReplyBody
    {
        public MessageReplyBody()
        {
        }

        public MessageReplyBody(int resultCode, string message = null)
        {
            ResultCode = resultCode;
            Message = message;
        }

        /// <summary>
        /// Accepts the ResultCode enum and stores its integer value through the int constructor.
        /// </summary>
        public MessageReplyBody(ResultCode resultCode, string message = null)
            : this((int)resultCode, message)
        {
        }

        public string Message { get; set; }

        public int ResultCode { get; set; }

        /// <summary>
        /// Uses the raw code 2 with the given text, which may be null.
        /// </summary>
        public static MessageReplyBody CreateInvalidMessage(string message = null)
        {
            return new MessageReplyBody
                   {
                       Message = message, ResultCode = 2
                   };
        }
    }
}
