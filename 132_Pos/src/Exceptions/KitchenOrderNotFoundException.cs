/*
 * PosException subtype whose only constructor turns a kitchen order id into its message; for
 * example, 7 gives "KitchenOrderId:7 could not be found".
 */
namespace Pos.Exceptions
{
    public class KitchenOrderNotFoundException : PosException
    {
        #region Construction

        public KitchenOrderNotFoundException(int kitchenOrderId)
            : base(
                string.Format("KitchenOrderId:{0} could not be found",
                              kitchenOrderId)) { }

        #endregion
    }
}
