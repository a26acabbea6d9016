/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class OrderSurchargeNotFoundException : PosException
    {
        #region Construction

        public OrderSurchargeNotFoundException() { }

        #endregion
    }
}
