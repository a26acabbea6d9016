/*
 * Three parameterless kitchen order operations: raising a request, saving, and persisting KDS
 * orders on register start.
 */
namespace Pos.Register
{
    public interface IKitchenOrder24HourZalnenorService
    {
        void RaiseKitchenOrdersRequest();

        void SaveKitchenOrders();

        void PersistKDSOrdersOnRegisterStart();
    }
}
