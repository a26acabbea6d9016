/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidMenuException : PosException
    {
        #region Construction

        public InvalidMenuException() { }

        #endregion
    }
}
