/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidTokenException : PosException
    {
        #region Construction

        public InvalidTokenException() { }

        #endregion
    }
}
