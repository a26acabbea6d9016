/*
 * Represents a party of guests: wait-list timing, contact details, table, lane or tab placement,
 * owning employee and the orders it holds. Orders are kept twice, as Order objects in Orders and
 * as ids in OrderIds. AddOrder updates both, but only OrderIds is stored by the binary format, and
 * neither is written as XML. Closed and Training are bit flags inside State. Balance, New,
 * HasOpenOrders and the other computed members walk Orders each time they are read, so they
 * reflect only the Order objects currently attached.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Syrator.Foundation;

using Pos.GeoCoding;
using Pos.State.Labor;
using Pos.State.Partying;

namespace Pos.State
{
    /*---------------------*/
    /*--------- Party -----*/
    /*---------------------*/

    ///-------------------------------------------------------------------------------------------------
    /// <summary> A party. </summary>
    ///-------------------------------------------------------------------------------------------------
    public class Party : ISerialize, IXmlSerialize
    {
        //-------------------------------------
        // ISerialize Members -----------------
        //-------------------------------------

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Binary fields are read in exactly the order Write emits them. Adding or moving a
            // field means changing both methods together, or previously written data is read into
            // the wrong fields.
            Id = reader.ReadInt64();
            Name = reader.ReadStringNull();

            // The order id list is an Int32 count followed by that many Int64 ids. Orders itself
            // is not read and keeps whatever it held before.
            int orderIdCount = reader.ReadInt32();

            OrderIds = new List<Int64>(orderIdCount);

            for (int i = 0; i < orderIdCount; i++)
            {
                long id = reader.ReadInt64();

                OrderIds.Add(id);
            }

            Size = reader.ReadDecimal();
            // State is stored as an Int32, while Status and ContactMethod are stored as one byte
            // each; the casts in Write must use the same widths.
            State = (PartyState)reader.ReadInt32();
            Status = (PartyStatus)reader.ReadByte();
            // CardData and Coordinate use the Null variants, so a party without card data or a
            // location round-trips as null.
            CardData = reader.ReadObjectNull<CardData>();
            ContactMethod = (ContactMethod)reader.ReadByte();
            ContactData = reader.ReadStringNull();
            Notes = reader.ReadStringNull();
            CreatedTime = reader.ReadDateTime();
            ArrivalTime = reader.ReadDateTime();
            ContactedTime = reader.ReadDateTime();
            SeatedTime = reader.ReadDateTime();
            DepartureTime = reader.ReadDateTime();
            OwnerEmployeeId = reader.ReadInt32();
            FromEmployeeId = reader.ReadInt32();
            ToEmployeeId = reader.ReadInt32();
            LaneId = reader.ReadInt32();
            LaneNumber = reader.ReadInt32();
            IsTab = reader.ReadBoolean();
            TableId = reader.ReadInt32();
            // The minute fields are Int16, so estimated and quoted waits are limited to 32767
            // minutes.
            MinutesEstimated = reader.ReadInt16();
            MinutesQuoted = reader.ReadInt16();
            OriginalMinutesQuoted = reader.ReadInt16();
            WaitListEntryId = reader.ReadGuid();
            Coordinate = reader.ReadObjectNull<GeoCoordinate>();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Mirrors Read field for field. OrderIds must not be null here, because its Count is
            // written first.
            writer.WriteInt64(Id);
            writer.WriteStringNull(Name);

            writer.WriteInt32(OrderIds.Count);

            foreach (Int64 orderId in OrderIds)
            {
                writer.WriteInt64(orderId);
            }

            writer.WriteDecimal(Size);
            writer.WriteInt32((int)State);
            writer.WriteByte((byte)Status);
            writer.WriteObjectNull(CardData);
            writer.WriteByte((byte)ContactMethod);
            writer.WriteStringNull(ContactData);
            writer.WriteStringNull(Notes);
            writer.WriteDateTime(CreatedTime);
            writer.WriteDateTime(ArrivalTime);
            writer.WriteDateTime(ContactedTime);
            writer.WriteDateTime(SeatedTime);
            writer.WriteDateTime(DepartureTime);
            writer.WriteInt32(OwnerEmployeeId);
            writer.WriteInt32(FromEmployeeId);
            writer.WriteInt32(ToEmployeeId);
            writer.WriteInt32(LaneId);
            writer.WriteInt32(LaneNumber);
            writer.WriteBoolean(IsTab);
            writer.WriteInt32(TableId);
            writer.WriteInt16(MinutesEstimated);
            writer.WriteInt16(MinutesQuoted);
            writer.WriteInt16(OriginalMinutesQuoted);
            writer.WriteGuid(WaitListEntryId);
            writer.WriteObjectNull(Coordinate);
        }

        #endregion

        /// <summary>
        /// XML reading restores the same fields as the binary format except OrderIds and the three
        /// employee ids, which keep their current values. Each call passes the property's current
        /// value as its second argument.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt64(nameof (Id), Id);
            Name = reader.ReadString(nameof (Name), Name);
            Size = reader.ReadDecimal(nameof (Size), Size);
            State = reader.ReadEnum(nameof (State), State);
            Status = reader.ReadEnum(nameof (Status), Status);
            CardData = reader.ReadObject(nameof (CardData), CardData);
            ContactMethod = reader.ReadEnum(nameof (ContactMethod), ContactMethod);
            ContactData = reader.ReadString(nameof (ContactData), ContactData);
            Notes = reader.ReadString(nameof (Notes), Notes);
            CreatedTime = reader.ReadDateTime(nameof (CreatedTime), CreatedTime);
            ArrivalTime = reader.ReadDateTime(nameof (ArrivalTime), ArrivalTime);
            ContactedTime = reader.ReadDateTime(nameof (ContactedTime), ContactedTime);
            SeatedTime = reader.ReadDateTime(nameof (SeatedTime), SeatedTime);
            DepartureTime = reader.ReadDateTime(nameof (DepartureTime), DepartureTime);
            LaneId = reader.ReadInt32(nameof (LaneId), LaneId);
            LaneNumber = reader.ReadInt32(nameof (LaneNumber), LaneNumber);
            // IsTab passes false instead of its current value, matching the
            // XmlSerializeDefault("false") attribute on the property.
            IsTab = reader.ReadBoolean(nameof (IsTab), false);
            TableId = reader.ReadInt32(nameof (TableId), TableId);
            MinutesEstimated = reader.ReadInt16(nameof (MinutesEstimated), MinutesEstimated);
            MinutesQuoted = reader.ReadInt16(nameof (MinutesQuoted), MinutesQuoted);
            OriginalMinutesQuoted = reader.ReadInt16(nameof (OriginalMinutesQuoted), OriginalMinutesQuoted);
            WaitListEntryId = reader.ReadGuid(nameof (WaitListEntryId), WaitListEntryId);
            Coordinate = reader.ReadObject(nameof (Coordinate), Coordinate);
        }

        /// <summary>
        /// Writes the same named fields that the XML Read expects. IsTab passes false as an extra
        /// argument, in step with its XmlSerializeDefault attribute.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt64(nameof (Id), Id);
            writer.WriteString(nameof (Name), Name);
            writer.WriteDecimal(nameof (Size), Size);
            writer.WriteEnum(nameof (State), State);
            writer.WriteEnum(nameof (Status), Status);
            writer.WriteObject(nameof (CardData), CardData);
            writer.WriteEnum(nameof (ContactMethod), ContactMethod);
            writer.WriteString(nameof (ContactData), ContactData);
            writer.WriteString(nameof (Notes), Notes);
            writer.WriteDateTime(nameof (CreatedTime), CreatedTime);
            writer.WriteDateTime(nameof (ArrivalTime), ArrivalTime);
            writer.WriteDateTime(nameof (ContactedTime), ContactedTime);
            writer.WriteDateTime(nameof (SeatedTime), SeatedTime);
            writer.WriteDateTime(nameof (DepartureTime), DepartureTime);
            writer.WriteInt32(nameof (LaneId), LaneId);
            writer.WriteInt32(nameof (LaneNumber), LaneNumber);
            writer.WriteBoolean(nameof (IsTab), IsTab, false);
            writer.WriteInt32(nameof (TableId), TableId);
            writer.WriteInt16(nameof (MinutesEstimated), MinutesEstimated);
            writer.WriteInt16(nameof (MinutesQuoted), MinutesQuoted);
            writer.WriteInt16(nameof (OriginalMinutesQuoted), OriginalMinutesQuoted);
            writer.WriteGuid(nameof (WaitListEntryId), WaitListEntryId);
            writer.WriteObject(nameof (Coordinate), Coordinate);
        }

        //-----------------------
        // Public members --------
        //-----------------------

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets identifier for the Party. </summary>
        ///
        /// <value> The identifier. </value>
        ///-------------------------------------------------------------------------------------------------
        public Int64 Id { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the original identifier for the Party. </summary>
        ///
        /// <value> The identifier. </value>
        ///-------------------------------------------------------------------------------------------------
        [SerializeIgnore, XmlSerializeIgnore]
        public Int64 OriginalId { get; set; }

        /*--------------------*/
        /*--------- Name -----*/
        /*--------------------*/

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the name. </summary>
        ///
        /// <value> The name. </value>
        ///-------------------------------------------------------------------------------------------------
        [SerializeNull]
        public string Name { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the Order ID. </summary>
        ///
        /// <value> The Order ID. </value>
        ///-------------------------------------------------------------------------------------------------
        [XmlSerializeIgnore]
        public List<long> OrderIds { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the orders. </summary>
        ///
        /// <value> The orders. </value>
        ///-------------------------------------------------------------------------------------------------

        [SerializeIgnore, XmlSerializeIgnore]
        public Orders Orders { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets the maximum orders per party. </summary>
        ///
        /// <value> The maximum orders per party. </value>
        ///-------------------------------------------------------------------------------------------------

        [SerializeIgnore, XmlSerializeIgnore]
        public int MaxOrdersPerParty { get { return 25; } }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the size. </summary>
        ///
        /// <value> The size. </value>
        ///-------------------------------------------------------------------------------------------------
        public decimal Size { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the state. </summary>
        ///
        /// <value> The state. </value>
        ///-------------------------------------------------------------------------------------------------

        public PartyState State { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the status. </summary>
        ///
        /// <value> The status. </value>
        ///-------------------------------------------------------------------------------------------------

        public PartyStatus Status { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets information describing the card. </summary>
        ///
        /// <value> Information describing the card. </value>
        ///-------------------------------------------------------------------------------------------------

        [SerializeNull]
        public CardData CardData { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the contact methods. </summary>
        ///
        /// <value> The contact methods. </value>
        ///-------------------------------------------------------------------------------------------------

        public ContactMethod ContactMethod { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets information describing the contact. </summary>
        ///
        /// <value> Information describing the contact. </value>
        ///-------------------------------------------------------------------------------------------------

        [SerializeNull]
        public string ContactData { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the notes. </summary>
        ///
        /// <value> The notes. </value>
        ///-------------------------------------------------------------------------------------------------

        [SerializeNull]
        public string Notes { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the Created Time. </summary>
        ///
        /// <value> The Created Time. </value>
        ///-------------------------------------------------------------------------------------------------
        public DateTime CreatedTime { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the arrival time. </summary>
        ///
        /// <value> The arrival time. </value>
        ///-------------------------------------------------------------------------------------------------
        public DateTime ArrivalTime { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the contacted time. </summary>
        ///
        /// <value> The contacted time. </value>
        ///-------------------------------------------------------------------------------------------------
        public DateTime ContactedTime { get; set; }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the seated time. </summary>
        ///
        /// <value> The seated time. </value>
        ///-------------------------------------------------------------------------------------------------
        public DateTime SeatedTime { get; set; }

        public DateTime DepartureTime { get; set; }

        /// <summary>
        /// The three employee ids travel only in the binary format, so an XML round trip leaves
        /// them as they were.
        /// </summary>
        [XmlSerializeIgnore]
        public int OwnerEmployeeId { get; set; }

        [XmlSerializeIgnore]
        public int FromEmployeeId { get; set; }

        [XmlSerializeIgnore]
        public int ToEmployeeId { get; set; }


        /// <summary>
        /// IsPartyAccessibleAndOpen treats any nonzero LaneId or TableId as a placement. LaneNumber
        /// starts at -1 from the constructor.
        /// </summary>
        public int LaneId { get; set; }
        public int LaneNumber { get; set; }
        [XmlSerializeDefault("false")]
        public bool IsTab { get; set; }
        public int TableId { get; set; }
        public short MinutesEstimated { get; set; }
        public short MinutesQuoted { get; set; }
        public short OriginalMinutesQuoted { get; set; }
        public Guid WaitListEntryId { get; set; }

        /// <summary>
        /// minutes since the party arrived
        /// </summary>
        public int MinutesWaited
        {
            // Rounds to the nearest whole minute with halves going up, so 12.5 minutes gives 13
            // and 12.4 gives 12. ArrivalTime is subtracted from UtcNow as it stands, so it needs
            // to hold a UTC time; a future arrival gives a negative count.
            get
            {
                DateTime now = DateTime.UtcNow;
                TimeSpan delta = now - ArrivalTime;
                int minutesWaited = (int)(Math.Round(delta.TotalMinutes, MidpointRounding.AwayFromZero));

                return minutesWaited;
            }
        }

        /// <summary>
        /// gets the minutes remaining until the party is seated
        /// </summary>
        /// <remarks>if this value is negative the party is mis-quoted</remarks>
        public int MinutesRemaining
        {
            get
            {
                // Goes negative once the wait passes the quote: quoted 20 and waited 25 gives -5.
                // Each read takes a fresh UtcNow through MinutesWaited.
                return MinutesQuoted - MinutesWaited;
            }
        }
        #region Coordinate

        [SerializeNull]
        public GeoCoordinate Coordinate { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// LaneNumber -1 and Status Arrived are the starting values. Both order collections start
        /// empty rather than null, so the computed properties can iterate them at once.
        /// </summary>
        public Party()
        {

            LaneNumber = -1;
            OrderIds = new List<Int64>();
            Orders = new Orders();
            Status = PartyStatus.Arrived;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps Orders and OrderIds in step by adding to both. order must not be null, since its
        /// Id is read.
        /// </summary>
        public void AddOrder(Order order)
        {
            Orders.Add(order);
            OrderIds.Add(order.Id);
        }

        /// <summary>
        /// Keeps the previous Id in OriginalId, which neither serializer writes, so the old id
        /// exists only in memory.
        /// </summary>
        public void ChangeId(Int64 newId)
        {
            OriginalId = Id;
            Id = newId;
        }

        public OrderList GetOrdersByCreatedTime()
        {
            return Orders.GetOrdersByCreatedTime();
        }

        public Order GetFirstOpenOrder()
        {
            // Takes the first order that is not closed in Orders.Values enumeration order, or null
            // when every order is closed or there are none.
            return Orders.Values.Where(o => !o.Closed).FirstOrDefault();
        }

        /// <summary>
        /// Returns the one-based position of the order as Orders.Values enumerates it, so the third
        /// order gives 3. An id that is not present gives 0.
        /// </summary>
        public int GetOrderNumber(long orderId)
        {
            int orderNumber = 1;

            foreach (Order order in Orders.Values)
            {
                if (order.Id == orderId)
                {
                    return orderNumber;
                }

                orderNumber += 1;
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// Sums each order's Balance and rounds once at the end to two places. Math.Round on a
        /// decimal uses banker's rounding, so 10.125 becomes 10.12 and 10.135 becomes 10.14; with
        /// no orders the result is 0.
        /// </summary>
        public decimal Balance
        {
            get
            {
                decimal balance = 0.0m;

                foreach (Order order in Orders.Values)
                {
                    balance += order.Balance;
                }

                return Math.Round(balance, 2);
            }
        }

        /// <summary>
        /// True when some future order that is not being edited has a FirstSendTime other than
        /// DateTime.MinValue. IsFutureOrder is tested first, so FutureOrder is read only for future
        /// orders.
        /// </summary>
        public bool HasUnsentFutureOrders
        {
            get
            {

                foreach (Order order in Orders.Values)
                {
                    if (order.IsFutureOrder && !order.FutureOrder.IsBeingEdited && order.FirstSendTime != DateTime.MinValue) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same test without the send-time condition, so it is true whenever HasUnsentFutureOrders
        /// is.
        /// </summary>
        public bool HasFutureOrders
        {
            get
            {

                foreach (Order order in Orders.Values)
                {
                    if (order.IsFutureOrder && !order.FutureOrder.IsBeingEdited) return true;
                }

                return false;
            }

        }

        /// <summary>
        /// True as soon as one order is not closed; an empty Orders gives false.
        /// </summary>
        public bool HasOpenOrders
        {
            get
            {

                foreach (Order order in Orders.Values)
                {
                    if (!order.Closed) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Delegates to each order's HasSentItems and stops at the first order that has any.
        /// </summary>
        public bool HasSentItems
        {
            get
            {

                foreach (Order order in Orders.Values)
                {
                    if (order.HasSentItems()) return true;
                }

                return false;
            }

        }

        /// <summary>
        /// Reads and sets only the Closed bit of State. For example, State Training with Closed set
        /// to true becomes Training | Closed, and clearing Closed restores plain Training.
        /// </summary>
        public bool Closed
        {
            get
            {
                return ((State & PartyState.Closed) == PartyState.Closed);
            }

            set
            {
                if (Closed != value)
                {
                    if (value)
                    {
                        State |= PartyState.Closed;
                    }
                    else
                    {
                        State &= ~PartyState.Closed;
                    }
                }

            }
        }

        /// <summary>
        /// Works like Closed, but on the Training bit. Assigning the value it already holds leaves
        /// State unchanged.
        /// </summary>
        public bool Training
        {
            get
            {
                return ((State & PartyState.Training) == PartyState.Training);
            }

            set
            {
                if (Training != value)
                {
                    if (value)
                    {
                        State |= PartyState.Training;
                    }
                    else
                    {
                        State &= ~PartyState.Training;
                    }
                }

            }
        }

        /// <summary>
        /// A party is still new only if:
        ///         We have 1 and only 1 order
        ///         That order is not a future order, is still new and has no name.
        /// </summary>
        public bool New
        {
            get
            {
                // Exactly one order is required; zero or several orders make the party not new.
                if (Orders.Count != 1)
                {
                    return false;
                }

                Order order = Orders.Values.Single();

                // Future Orders Are always not new.
                if (order.FutureOrder != null)
                {
                    return false;
                }

                // A null Name fails the comparison with string.Empty, so only an empty name counts
                // as unnamed.
                return order.IsNewOrder && order.Name == string.Empty;
            }
        }
        /// <summary>
        /// Requires New plus a single order taken at the given terminal. New guarantees a count of
        /// one, so Single() finds that order.
        /// </summary>
        public bool IsNew(int terminalId)
        {
            if (!New)
            {
                return false;
            }

            Order order = Orders.Values.Single();

            return order.TerminalId == terminalId;
        }
        /// <summary>
        /// Checks in this order: a closed party is never accessible, and an OwnerEmployeeId equal
        /// to employeeId grants access. Without a job nothing else grants access. With a job, a tab
        /// needs CanAccessAnyTab, a table needs CanAccessAnyTable, and any nonzero LaneId is
        /// accessible without a job permission.
        /// </summary>
        public bool IsPartyAccessibleAndOpen(Job job, int? employeeId = null)
        {
            if (Closed)
            {
                return false;
            }

            // Comparing the int owner id with a null int? is false, so leaving out employeeId
            // skips this shortcut.
            if (OwnerEmployeeId == employeeId)
            {
                return true;
            }

            if (job != null)
            {
                if (IsTab && job.CanAccessAnyTab)
                {
                    return true;
                }

                if (TableId != 0 && job.CanAccessAnyTable)
                {
                    return true;
                }

                if (LaneId != 0)
                {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// MemberwiseClone copies references, so the copy shares Orders, OrderIds, CardData and
        /// Coordinate with the original. Passing true gives the copy new, empty order collections
        /// and leaves the original's orders untouched. CardData and Coordinate stay shared either
        /// way.
        /// </summary>
        public Party ShallowCopy(bool removeOrderReferences = false)
        {
            Party copy = (Party)MemberwiseClone();

            if (removeOrderReferences)
            {
                copy.Orders = new Orders();
                copy.OrderIds = new List<Int64>();
            }

            return copy;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Determines whether the given object is a party with the same identifier. </summary>
        ///
        /// <param name="value"> The value. </param>
        ///
        /// <returns> True if the parties have the same identifier. </returns>
        ///-------------------------------------------------------------------------------------------------
        public override Boolean Equals(Object value)
        {
            // Identity is the Id alone: two parties with the same Id are equal even if every other
            // field differs. Null and non-Party values are never equal.
            if (value is Party temp)
            {
                return (temp.Id == Id);
            }

            return false;
        }
    }
}
