/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class DuplicateOrderNameException : PosException
    {
        #region Construction

        public DuplicateOrderNameException() { }

        #endregion
    }
}
