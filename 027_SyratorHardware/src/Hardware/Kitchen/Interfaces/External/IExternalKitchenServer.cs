using Syrator.Hardware.External.Models;

namespace Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// The kitchen system the orders are sent to (ExternalKitchenServer and its vendors).
    /// </summary>
    public interface IExternalKitchenServer
    {
        void Initialize(ExternalKitchenSettings settings);
        bool IsInitialized();
        void CancelOrder(int orderId);
        void RemoveCheck(int orderId);
        void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change);
        void DeleteItem(int orderId, int sendNumber, int orderItemId);
        void NewCourse(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo);
        void NewOrder(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo);
        void OrderChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void ModifiedChildComboItemToOrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void ModifiedOrderItemToChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void ModifyItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId);
        void OrderParentComboItem(int orderId, int sendNumber, int orderItemModiferId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void OrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void OrderItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void OrderModifiedItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        void PerformEndOfDay();
        void Shutdown();
        void SetItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId);
        void SetName(int orderId, string name);
        void SetDestination(int orderId, int destinationId, string destinationName);
        void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total);
    }
}
