/*
 * PosException subtype that can only be created with a message.
 */
namespace Pos.Exceptions
{
    public class InvalidRequestException : PosException
    {
        public InvalidRequestException(string message)
            : base(message)
        { }
    }
}
