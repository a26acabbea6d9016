namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Request for a release items transaction
    /// </summary>
    [XmlSerializeIgnore]
    public class ReleaseItemsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the employee ID of the person who is requesting to release items.
        /// </summary>
        public Int32 InvokedByEmployeeId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the order being changed.
        /// </summary>
        public Int64 OrderId { get; set; }

        /// <summary>
        /// Gets or sets whether should be released all items or just one which is part of the order item id list.
        /// </summary>
        /// <value>True to release all items, false to release only items which are in the order item id list.</value>
        public Boolean AllItems { get; set; }

        /// <summary>
        /// Gets or sets list of order items which should be released.
        /// This contains only order item ids which are directly bound to the order to release, no children.
        /// </summary>
        /// <remarks>
        /// If the order items are currently held, release is performed on all children of the order, including the ones
        /// which are not informed by order item ids in this list.
        /// If the order items are not currently held, only order items which are in the given list are released.
        /// </remarks>
        [SerializeNull]
        public IdList OrderItemIds { get; set; }

        /// <summary>
        /// Gets or sets whether the items should get a course number and send to kitchen on release or not.
        /// </summary>
        /// <remarks>
        /// This is used only in hold service charge or suspend service charge.
        /// </remarks>
        public Boolean SendOnRelease { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsRequest" /> class.
        /// </summary>
        public ReleaseItemsRequest()
        {
            // you cannot assume anything about the default order of execution for
            // initialization of members from the same class (see https://csharpindepth.com/Articles/General/Beforefieldinit)
            AllItems = false;
            // OrderItemIds starts as an empty list rather than null, so a request built with the
            // default constructor has a list that callers can add to straight away.
            OrderItemIds = new IdList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsRequest" /> class.
        /// </summary>
        /// <param name="invokedByEmployeeId">The employee id of in-store employee.</param>
        /// <param name="orderId">The id of the order being changed.</param>
        /// <param name="allItems">Should be released all items or just one which is part of the order item id list.</param>
        public ReleaseItemsRequest(Int32 invokedByEmployeeId, Int64 orderId, Boolean allItems)
        {
            // With AllItems as given, OrderItemIds starts empty; when AllItems is false, items are
            // added to the list after construction.
            InvokedByEmployeeId = invokedByEmployeeId;
            OrderId = orderId;
            AllItems = allItems;
            OrderItemIds = new IdList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsRequest" /> class.
        /// </summary>
        /// <param name="invokedByEmployeeId">The employee id of in-store employee.</param>
        /// <param name="orderId">The id of the order being changed.</param>
        /// <param name="allItems">Should be released all items or just one which is part of the order item id list.</param>
        /// <param name="sendOnRelease">Whether the items should get a course number and send to kitchen on release or not.</param>
        public ReleaseItemsRequest(Int32 invokedByEmployeeId, Int64 orderId, Boolean allItems, Boolean sendOnRelease)
        {
            // This is the same as the three-argument constructor, but SendOnRelease is set here
            // instead of being left false.
            InvokedByEmployeeId = invokedByEmployeeId;
            OrderId = orderId;
            AllItems = allItems;
            SendOnRelease = sendOnRelease;
            OrderItemIds = new IdList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsRequest" /> class.
        /// </summary>
        /// <param name="invokedByEmployeeId">The employee id of in-store employee.</param>
        /// <param name="orderId">The id of the order being changed.</param>
        /// <param name="orderItemIds">The list of items that should be released</param>
        public ReleaseItemsRequest(Int32 invokedByEmployeeId, Int64 orderId, IdList orderItemIds)
        {
            // The list is stored as passed, not copied, so later changes the caller makes to it
            // show up in this request. It may be null, which the null-aware write below allows.
            InvokedByEmployeeId = invokedByEmployeeId;
            OrderId = orderId;
            OrderItemIds = orderItemIds;
            AllItems = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsRequest" /> class.
        /// </summary>
        /// <param name="invokedByEmployeeId">The employee id of in-store employee.</param>
        /// <param name="orderId">The id of the order being changed.</param>
        /// <param name="orderItemIds">The list of items that should be released</param>
        /// <param name="sendOnRelease">Whether the items should get a course number and send to kitchen on release or not.</param>
        [JsonConstructor]
        public ReleaseItemsRequest(Int32 invokedByEmployeeId, Int64 orderId, IdList orderItemIds, Boolean sendOnRelease)
        {
            // This is the constructor Json.NET uses. AllItems has no matching parameter, so after
            // JSON deserialization it is always false.
            InvokedByEmployeeId = invokedByEmployeeId;
            OrderId = orderId;
            OrderItemIds = orderItemIds;
            SendOnRelease = sendOnRelease;
            AllItems = false;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            // The base fields must be read first, because the write side puts them first in the
            // stream.
            base.Read(reader);

            InvokedByEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            // The fields are read in exactly the order Write puts them: employee, order, all-items
            // flag, item list, send flag. Any change must be made to both methods together.
            AllItems = reader.ReadBoolean();
            // The list is read with the null-aware call to match WriteObjectNull, so a request
            // sent with a null list comes back with a null list.
            OrderItemIds = reader.ReadObjectNull<IdList>();
            SendOnRelease = reader.ReadBoolean();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            // Base fields go first. Read depends on this order.
            base.Write(writer);

            writer.WriteInt32(InvokedByEmployeeId);
            writer.WriteInt64(OrderId);
            writer.WriteBoolean(AllItems);
            // A null list is allowed here and is written with a null marker. The paired read
            // method restores it as null.
            writer.WriteObjectNull(OrderItemIds);
            writer.WriteBoolean(SendOnRelease);
        }
    }
}
