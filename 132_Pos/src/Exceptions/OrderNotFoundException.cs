/*
 * PosException subtype built only from an order id; for example, 5 gives "OrderId:5 could not be
 * found".
 */
namespace Pos.Exceptions {
    public class OrderNotFoundException : PosException {
        #region Construction

        public OrderNotFoundException(long orderId) : base(string.Format("OrderId:{0} could not be found", orderId)) {
        }

        #endregion
    }
}
