/*
 * PosException subtype that can be created with or without a message.
 */
namespace Pos.Exceptions
{
    public class PromotionException : PosException
    {
        #region Construction

        public PromotionException() { }

        public PromotionException(string message) : base(message) {}

        #endregion
    }
}
