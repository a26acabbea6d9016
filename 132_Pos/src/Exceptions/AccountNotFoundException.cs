/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class AccountNotFoundException : PosException
    {
        #region Construction

        public AccountNotFoundException() { }

        #endregion
    }
}
