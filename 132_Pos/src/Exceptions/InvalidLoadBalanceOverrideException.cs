/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidLoadBalanceOverrideException : PosException
    {
        #region Construction

        public InvalidLoadBalanceOverrideException() { }

        #endregion
    }
}
