/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class OpenOrdersAtEodException : PosException
    {
        #region Construction

        public OpenOrdersAtEodException() { }

        #endregion
    }
}
