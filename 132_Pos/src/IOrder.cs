namespace Pos
{
    using System;
    using System.Collections.Generic;

    using Syrator;

    using Pos.Groups;
    using Pos.Interfaces;

    /// <summary>
    /// Common object for Order and PartyOrder
    /// </summary>
    public interface IOrder
    {
        /// <summary>
        /// Gets the additional data of an order, containing a string for the key and a string for the value. 
        /// Use it to save extra data you won't need to be indexed to this order as a simple string.
        /// </summary>
        NameValuePairs AdditionalData { get; set; }
        
        /// <summary>
        /// Gets or sets the CustomerId.
        /// </summary>
        Guid CustomerId { get; set; }
        
        /// <summary>
        /// Gets or sets the destination id for this order.
        /// </summary>
        int DestinationId { get; set; }
        
        /// <summary>
        /// The first send time for a target order.  If the order has never been sent, the time will be DateTime.MaxValue.
        /// </summary>
        DateTime FirstSendTime { get; }
        
        /// <summary>
        /// The sum of all the gift cards in this order.
        /// </summary>
        decimal GiftCardTotal { get; }
        
        /// <summary>
        /// Gets a value indicating whether the order has items that are marked as tax free. Tax free items are
        /// flagged via Tax Group programming in Manager.
        /// </summary>
        bool HasTaxFreeItems { get; }
        
        /// <summary>
        /// Gets the next available chit number to be used when you check out.
        /// </summary>
        long Id { get; }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the ids of the chits this order was printed on.
        /// </summary>
        IdList PrintedMessageIds { get; set; }
        
        /// <summary>
        /// Gets the total order price before tax.
        /// </summary>
        decimal SubTotal { get; }

        /// <summary>
        /// The total order tax.
        /// </summary>
        decimal Tax { get; }

        /// <summary>
        /// Gets the terminal id that created this order.
        /// </summary>
        int TerminalId { get; }

        /// <summary>
        /// The total amount of all items in this order added together
        /// </summary>
        decimal Total { get; }
        
        /// <summary>
        /// Gets LaneId.
        /// </summary>
        int LaneId { get; }

        /// <summary>
        /// Goes through the OrderItems and calculates the sum of the items after they have been discounted
        /// </summary>
        /// <param name="currentStateVersion">the current PricingCalculationStateVersion</param>
        /// <returns>Returns the sum of items discounted</returns>
        decimal CalculateDiscountedItemsTotal(decimal currentStateVersion);

        /// <summary>
        /// Determines whether the order contains any of the itemIds associated with it.
        /// </summary>
        /// <param name="itemIds">The item ids to search for.</param>
        /// <returns>True if the order contains any of the matching <see cref="IOrderItem"/>s.</returns>
        /// <remarks>This ONLY looks at say a 3 Piece Meal and does not check to see if its components are found.</remarks>
        bool ContainsAtLeastOneItemId(IdList itemIds);

        /// <summary>
        /// Determines whether the order contains the item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns>
        /// The <see cref="bool"/> value.
        /// </returns>
        bool ContainsItem(int itemId);

        /// <summary>
        /// Retrieves a non-voided <see cref="IOrderItem"/> from the Order.
        /// </summary>
        /// <returns>Retrieves a non-voided <see cref="IOrderItem"/> from the Order.</returns>
        IEnumerable<IOrderItem> GetActiveOrderItems();

        /// <summary>
        /// Gets the order id formatted based on Group Client Settings
        /// </summary>
        /// <param name="groupClientSettings">The settings to format by</param>
        /// <returns>Order id as a formatted string</returns>
        string GetIdFormatted(GroupClientSettings groupClientSettings);

        /// <summary>
        /// Gets a value indicating whether this order has at least one item or one gift card.
        /// </summary>
        /// <returns>A value indicating whether this order has at least one item or one gift card.</returns>
        bool HasAtLeastOneItemOrGiftCard();
    }
}
