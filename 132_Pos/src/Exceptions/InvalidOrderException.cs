/*
 * PosException subtype that can be created empty, from a message, or from an order id.
 */
namespace Pos.Exceptions
{
    public class InvalidOrderException : PosException
    {
        #region Construction

        public InvalidOrderException()
        {
        }

        public InvalidOrderException(string message) : base(message)
        {
        }

        /// <summary>
        /// The id becomes the message; for example, 42 gives "Invalid OrderId:42".
        /// </summary>
        public InvalidOrderException(long orderId) : this(string.Format("Invalid OrderId:{0}", orderId))
        {
        }

        #endregion
    }
}
