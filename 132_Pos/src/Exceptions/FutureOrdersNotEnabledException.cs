/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class FutureOrdersNotEnabledException : PosException
    {
        #region Construction

        public FutureOrdersNotEnabledException() { }

        #endregion
    }
}
