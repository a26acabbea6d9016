/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidModifierCodeException : PosException
    {
        #region Construction

        public InvalidModifierCodeException() { }

        #endregion
    }
}
