/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class CannotSendRefundException : PosException
    {
        #region Construction

        public CannotSendRefundException() { }

        #endregion
    }
}
