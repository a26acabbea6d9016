/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InactiveTerminalException : PosException
    {
        #region Construction

        public InactiveTerminalException() { }

        #endregion
    }
}
