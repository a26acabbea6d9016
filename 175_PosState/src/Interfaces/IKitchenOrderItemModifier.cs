namespace Pos.State.Interfaces
{
    /// <summary>
    /// A modifier on a kitchen ticket line, identified by two ids.
    /// </summary>
    public interface IKitchenOrderItemModifier
    {
        /// <summary>
        /// Id of a free button modifier or orderitemmodifier (OrderItemBase.Id).
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Id of a choice group (ModifierGroupOptions.Id) or OrderItem.Id.
        /// </summary>
        int ItemId { get; set; }
    }
}
