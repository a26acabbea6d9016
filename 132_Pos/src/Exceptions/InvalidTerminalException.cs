/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidTerminalException : PosException
    {
        #region Construction

        public InvalidTerminalException() { }

        #endregion
    }
}
