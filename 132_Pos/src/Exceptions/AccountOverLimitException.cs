/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class AccountOverLimitException : PosException
    {
        #region Construction

        public AccountOverLimitException() { }

        #endregion
    }
}
