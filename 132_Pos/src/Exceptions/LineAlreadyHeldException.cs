/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class LineAlreadyHeldException : PosException
    {
        #region Construction

        public LineAlreadyHeldException() { }

        #endregion
    }
}
