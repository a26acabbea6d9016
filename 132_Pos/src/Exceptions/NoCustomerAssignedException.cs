/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class NoCustomerAssignedException : PosException
    {
        #region Construction

        public NoCustomerAssignedException() { }

        #endregion
    }
}
