/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class AccountNotActiveException : PosException
    {
        #region Construction

        public AccountNotActiveException() { }

        #endregion
    }
}
