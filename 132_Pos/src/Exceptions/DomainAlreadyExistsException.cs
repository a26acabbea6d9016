/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class DomainAlreadyExistsException : PosException
    {
        #region Construction

        public DomainAlreadyExistsException() { }

        #endregion
    }
}
