/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class TooManyItemsException : PosException
    {
        #region Construction

        public TooManyItemsException() { }

        #endregion
    }
}
