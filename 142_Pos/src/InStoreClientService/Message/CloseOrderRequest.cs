namespace Pos.InStoreClientService.Message
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Data;

    /// <summary>
    /// Serializable CloseOrder Request.
    /// </summary>
    [XmlSerializeIgnore]
    public class CloseOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Primary key of the employee approving the void.
        /// </summary>
        private int _approvingEmployeeId;

        /// <summary>
        /// True if EOD process is racing the request on behalf of the employee.
        /// </summary>
        private bool _endOfDayTriggered;

        /// <summary>
        /// The primary key of the order to be closed.
        /// </summary>
        private long _orderId;

        /// <summary>
        /// The extended additional order data.
        /// </summary>
        [SerializeNative]
        [SerializeNull]
        private NameValuePairs _orderAdditionalData;

        /// <summary>
        /// The extended additional order item data changes.
        /// </summary>
        [SerializeNull]
        private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;

        /// <summary>
        /// True if loyalty has been processed.
        /// </summary>
        private bool _wasLoyaltyProcessed;

        /// <summary>
        /// The till number of the employee that is closing the order.
        /// </summary>
        [XmlSerializeDefault("0")]
        private int _tillNumberUsedByEmployeeClosingOrder;

        /// <summary>
        /// Gets Primary key of the employee approving the void. May be zero.
        /// </summary>
        public int ApprovingEmployeeId => _approvingEmployeeId;

        /// <summary>
        /// Gets a value indicating whether EOD process is closing the order on behalf of the employee.
        /// </summary>
        /// <value><c>true</c> if end of day triggered; otherwise, <c>false</c>.</value>
        public bool EndOfDayTriggered => _endOfDayTriggered;

        /// <summary>
        /// Gets the NameValue pairs. May be null.
        /// </summary>
        public NameValuePairs OrderAdditionalData => _orderAdditionalData;

        /// <summary>
        /// Gets the Primary for the order to be closed.
        /// </summary>
        /// <value>The order identifier.</value>
        public long OrderId => _orderId;

        /// <summary>
        /// Gets the order item additional data changes.
        /// </summary>
        /// <value>The order item additional data.</value>
        /// <remarks>
        /// Used to store various point information states.
        /// </remarks>
        public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges =>
            _orderItemAdditionalDataChanges;

        /// <summary>
        /// Gets the till number of the employee that is closing the order.
        /// </summary>
        public int TillNumberUsedByEmployeeClosingOrder => _tillNumberUsedByEmployeeClosingOrder;

        /// <summary>
        /// Gets a value indicating whether the loyalty has already been processed.
        /// </summary>
        public bool WasLoyaltyProcessed => _wasLoyaltyProcessed;

        /// <inheritdoc />
        public CloseOrderRequest()
        {
        }

        /// <inheritdoc />
        public CloseOrderRequest(long orderId,
            int tillNumberUsedByEmployeeClosingOrder,
            int approvingEmployeeId = 0,
            NameValuePairs orderAdditionalData = null,
            IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges = null,
            bool wasLoyaltyProcessed = false,
            bool endOfDayTriggered = false)
        {
            // Both nullable collections are copied so later changes by the caller do not alter the
            // request after it is built.
            _approvingEmployeeId = approvingEmployeeId;
            _orderId = orderId;

            // A null argument leaves the field null, which travels as absent rather than as an
            // empty set.
            if (orderAdditionalData != null)
            {
                _orderAdditionalData = new NameValuePairs(orderAdditionalData);
            }

            if (orderItemAdditionalDataChanges != null)
            {
                // ToList enumerates the sequence once now, so a deferred query is evaluated at
                // construction.
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();
            }

            _wasLoyaltyProcessed = wasLoyaltyProcessed;
            _tillNumberUsedByEmployeeClosingOrder = tillNumberUsedByEmployeeClosingOrder;
            _endOfDayTriggered = endOfDayTriggered;
        }

        /// <summary>
        /// Unlike the other constructor, this one keeps the given collections without copying them.
        /// </summary>
        [JsonConstructor]
        public CloseOrderRequest(int approvingEmployeeId, bool endOfDayTriggered, long orderId,
            NameValuePairs orderAdditionalData, List<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges,
            bool wasLoyaltyProcessed, int tillNumberUsedByEmployeeClosingOrder)
        {
            _approvingEmployeeId = approvingEmployeeId;
            _endOfDayTriggered = endOfDayTriggered;
            _orderId = orderId;
            _orderAdditionalData = orderAdditionalData;
            _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges;
            _wasLoyaltyProcessed = wasLoyaltyProcessed;
            _tillNumberUsedByEmployeeClosingOrder = tillNumberUsedByEmployeeClosingOrder;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The base fields come first; all that follows must match Write field by field.
            base.Read(reader);
            _approvingEmployeeId = reader.ReadInt32();
            _endOfDayTriggered = reader.ReadBoolean();
            _orderId = reader.ReadInt64();
            // The helper reads the presence marker and returns null for absent data, matching
            // WriteNameValuePairsNull.
            _orderAdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);

            // A leading boolean marks whether the change list exists, so null and empty lists stay
            // distinct: false means null, true with count 0 means an empty list.
            if (reader.ReadBoolean())
            {
                var orderItemAdditionalDataChangesCount = reader.ReadInt32();

                // A negative count can only come from a malformed stream, so it is rejected before
                // any list is built.
                if (orderItemAdditionalDataChangesCount < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(orderItemAdditionalDataChangesCount));
                }

                _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>();

                // Each entry is a non-null object; the count decides how many are consumed, so it
                // must equal what Write emitted.
                for (var i = 0; i < orderItemAdditionalDataChangesCount; i++)
                {
                    var orderItemAdditionalDataChange = reader.ReadObject<OrderItemAdditionalDataChange>();
                    _orderItemAdditionalDataChanges.Add(orderItemAdditionalDataChange);
                }
            }
            else
            {
                // Set explicitly so a reused instance does not keep a list from an earlier read.
                _orderItemAdditionalDataChanges = null;
            }

            _wasLoyaltyProcessed = reader.ReadBoolean();
            _tillNumberUsedByEmployeeClosingOrder = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_approvingEmployeeId);
            writer.WriteBoolean(_endOfDayTriggered);
            writer.WriteInt64(_orderId);
            SerializeHelper.WriteNameValuePairsNull(writer, _orderAdditionalData);

            // Writes the presence flag, then the count, then each entry, the exact layout Read
            // expects.
            if (_orderItemAdditionalDataChanges == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_orderItemAdditionalDataChanges.Count);

                foreach (var orderItemAdditionalDataChange in _orderItemAdditionalDataChanges)
                {
                    // Entries must be non-null because they go out with WriteObject and no
                    // per-item null marker.
                    writer.WriteObject(orderItemAdditionalDataChange);
                }
            }

            // The loyalty flag and till number close the message after the variable-length list.
            writer.WriteBoolean(_wasLoyaltyProcessed);
            writer.WriteInt32(_tillNumberUsedByEmployeeClosingOrder);
        }
    }
}
