/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidPhoneNumberException : PosException
    {
        #region Construction

        public InvalidPhoneNumberException() { }
        #endregion
    }
}
