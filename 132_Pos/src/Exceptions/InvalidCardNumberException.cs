/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidCardNumberException : PosException
    {
        #region Construction

        public InvalidCardNumberException() { }

        #endregion
    }
}
