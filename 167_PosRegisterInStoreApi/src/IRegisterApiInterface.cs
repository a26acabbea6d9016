/*
 * Register operations used by the API handlers; AddOrder takes order JSON and returns a numeric id
 * that AddOrderHandler formats.
 */
using Pos.Settings;

namespace Pos.Register.InStoreApi
{
    public interface IRegisterApiInterface
    {
        void GetPosInfos();
        long AddOrder(string orderJson);
        void SubmitOrder();
        void GetOrderById(long orderId);
        void GetOrders();
        void GetOrders(bool isOpen);
        ILocationSettings GetSettings();
    }
}
