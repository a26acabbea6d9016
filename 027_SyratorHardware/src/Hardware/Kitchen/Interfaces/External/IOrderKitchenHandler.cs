using System.Collections.Generic;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// Sends orders (new, named, totaled, closed, routed) to the kitchen.
    /// </summary>
    public interface IOrderKitchenHandler
    {
        void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change);
        void NameOrderInternal(int orderId, string name);
        void NewCourse(int orderId, int terminalNumber, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo);
        void NewOrder(int orderId, int terminalNumber, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, bool training, string futureOrderInfo);
        void RemoveCheck(int orderId);
        void SetOrderDestination(int orderId, int destinationId, string destinationName);
        void ValidateAndProcessNewOrder(ILocationSettings locationSettings, Order order, string orderName, int terminalNumber);
        void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total);
    }
}
