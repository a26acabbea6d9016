/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class OrderDepositNotFoundException : PosException
    {
        #region Construction

        public OrderDepositNotFoundException() { }

        #endregion
    }
}
