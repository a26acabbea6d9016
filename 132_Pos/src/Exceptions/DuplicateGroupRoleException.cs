/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class DuplicateGroupRoleException : PosException
    {
        #region Construction

        public DuplicateGroupRoleException() { }

        #endregion
    }
}
