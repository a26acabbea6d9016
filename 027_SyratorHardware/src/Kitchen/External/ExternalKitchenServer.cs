/*
 * Declares the contract a kitchen display back end must fulfil, with every member abstract so a
 * subclass such as ZENMEREXKitchen supplies each call. A caller sets the server up with
 * Initialize, opens a check with NewOrder and later rounds with NewCourse, then adds items,
 * combos, modifiers and notes keyed by order id and send number. After that it totals, tenders,
 * cancels or removes the check. End-of-day and Shutdown take no order id.
 */
namespace Syrator.Hardware.Kitchen.External
{
    using Syrator.Hardware.External.Models;
    using global::Hardware.Kitchen.Interfaces.External;

    public abstract class ExternalKitchenServer : IExternalKitchenServer
    {
        /// <summary>
        /// Must run before any order call; in ZENMEREXKitchen it opens the network link and creates
        /// the HTTP handler that NewOrder and NewCourse later use.
        /// </summary>
        public abstract void Initialize(ExternalKitchenSettings settings);

        /// <summary>
        /// ZENMEREXKitchen returns true only when its network setup call returned 0.
        /// </summary>
        public abstract bool IsInitialized();

        public abstract void CancelOrder(int orderId);

        public abstract void RemoveCheck(int orderId);

        /// <summary>
        /// Amounts arrive as decimal; ZENMEREXKitchen passes them on as float.
        /// </summary>
        public abstract void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change);

        public abstract void DeleteItem(int orderId, int sendNumber, int orderItemId);

        /// <summary>
        /// futureOrderInfo is a JSON string. The ZENMEREX implementation requires its Comment field to
        /// be a numeric order id.
        /// </summary>
        public abstract void NewCourse(
            int checkNumber,
            int terminalId,
            int destinationId,
            string destinationName,
            int employeeId,
            string employeeName,
            string orderName,
            int sendNumber,
            bool training,
            string futureOrderInfo);

        /// <summary>
        /// Takes the same arguments as NewCourse; in ZENMEREXKitchen checkNumber also fills the
        /// paths of the follow-up PATCH requests.
        /// </summary>
        public abstract void NewOrder(
            int checkNumber,
            int terminalId, 
            int destinationId, 
            string destinationName, 
            int employeeId, 
            string employeeName, 
            string orderName, 
            int sendNumber, 
            bool training,
            string futureOrderInfo);

        /// <summary>
        /// orderItemModiferId becomes the new line's own number, and parentId ties it to its parent
        /// combo line.
        /// </summary>
        public abstract void OrderChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        public abstract void ModifiedChildComboItemToOrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);
        
        public abstract void ModifiedOrderItemToChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        public abstract void ModifyItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId);

        public abstract void OrderParentComboItem(int orderId, int sendNumber, int orderItemModiferId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        /// <summary>
        /// Adds a top-level line; ZENMEREXKitchen sends it with parent 0 and quantity 1.
        /// </summary>
        public abstract void OrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        /// <summary>
        /// Adds a modifier under the line numbered parentId; ZENMEREXKitchen sends it as a
        /// condiment.
        /// </summary>
        public abstract void OrderItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        /// <summary>
        /// Unlike OrderItemModifier, ZENMEREXKitchen sends this through ModifyItemEx to change an
        /// existing line rather than add one.
        /// </summary>
        public abstract void OrderModifiedItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort);

        public abstract void PerformEndOfDay();

        public abstract void Shutdown();

        /// <summary>
        /// Adds a note as a zero-price line under parentId; ModifyItemNote changes an existing one.
        /// </summary>
        public abstract void SetItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId);

        public abstract void SetName(int orderId, string name);

        public abstract void SetDestination(int orderId, int destinationId, string destinationName);

        public abstract void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total);
    }
}
