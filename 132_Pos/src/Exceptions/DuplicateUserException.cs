/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class DuplicateUserException : PosException
    {
        #region Construction

        public DuplicateUserException() { }

        #endregion
    }
}
