/*
 * Records one guest party for a business date. It holds contact details, timestamps from creation
 * through departure, the employees and lane or table involved, quoted wait minutes, a location and
 * the orders the party placed. Orders and Coordinate are nested ISerialize objects written inline.
 * ReportedTime is derived from the orders rather than stored.
 */
using Pos.GeoCoding;
using System;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalParty : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public long PartyId { get; set; }
        [SerializeNull] public string Name { get; set; }
        public HistoricalOrders Orders { get; set; }
        public decimal Size { get; set; }
        public ContactMethod ContactMethod { get; set; }
        /// <summary>
        /// ContactData goes through the plain string calls, unlike Name and Notes, which use the
        /// null-aware ones.
        /// </summary>
        public string ContactData { get; set; }
        [SerializeNull] public string Notes { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime ArrivalTime { get; set; }
        public DateTime ContactedTime { get; set; }
        public DateTime SeatedTime { get; set; }
        public DateTime DepartureTime { get; set; }
        public int OwnerEmployeeId { get; set; }
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public int LaneId { get; set; }
        public int LaneNumber { get; set; }
        /// <summary>
        /// LocationId is declared among the lane and table fields but is read and written last,
        /// after Coordinate, so it must stay last on both sides.
        /// </summary>
        public Guid LocationId { get; set; }
        public int TableId { get; set; }
        /// <summary>
        /// The three minute counts are 16-bit and are read and written with the Int16 calls.
        /// </summary>
        public short MinutesEstimated { get; set; }
        public short MinutesQuoted { get; set; }
        public short OriginalMinutesQuoted { get; set; }
        public GeoCoordinate Coordinate { get; set; }
        /// <summary>
        /// ReportedTime is computed on every access and excluded from serialization. It returns the
        /// ReportedTime of the first order, in list order, whose FutureOrder is set, and otherwise
        /// CreatedTime. Example: with orders [none, future A, future B] it returns A's value.
        /// </summary>
        [SerializeIgnore]
        public DateTime ReportedTime
        {
            get
            {
                if (Orders.Any(i => i.FutureOrder != null))
                    return Orders.First(i => i.FutureOrder != null).ReportedTime;
                else
                    return CreatedTime;
            }
        }

        /// <summary>
        /// Coordinate and Orders start non-null so that ReportedTime and Write work on a fresh
        /// party; Read replaces both.
        /// </summary>
        public HistoricalParty()
        {
            Coordinate = new GeoCoordinate();
            Orders = new HistoricalOrders();
        }

        /// <summary>
        /// The field order here is the stored layout and must match Write one for one.
        /// ContactMethod is stored as a single byte.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            PartyId = reader.ReadInt64();
            Name = reader.ReadStringNull();
            Orders = reader.ReadObject<HistoricalOrders>();
            Size = reader.ReadDecimal();
            ContactMethod = (ContactMethod)reader.ReadByte();
            ContactData = reader.ReadString();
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
            TableId = reader.ReadInt32();
            MinutesEstimated = reader.ReadInt16();
            MinutesQuoted = reader.ReadInt16();
            OriginalMinutesQuoted = reader.ReadInt16();
            Coordinate = reader.ReadObject<GeoCoordinate>();
            LocationId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt64(PartyId);
            writer.WriteStringNull(Name);
            writer.WriteObject(Orders);
            writer.WriteDecimal(Size);
            writer.WriteByte((byte)ContactMethod);
            writer.WriteString(ContactData);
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
            writer.WriteInt32(TableId);
            writer.WriteInt16(MinutesEstimated);
            writer.WriteInt16(MinutesQuoted);
            writer.WriteInt16(OriginalMinutesQuoted);
            writer.WriteObject(Coordinate);
            writer.WriteGuid(LocationId);
        }
    }
}
