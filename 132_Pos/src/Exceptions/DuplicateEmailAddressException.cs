/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class DuplicateEmailAddressException : PosException
    {
        #region Construction

        public DuplicateEmailAddressException() { }

        #endregion
    }
}
