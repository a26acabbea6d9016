/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class FutureDateOrdersNotEnabledException : PosException
    {
        #region Construction

        public FutureDateOrdersNotEnabledException() { }

        #endregion
    }
}
