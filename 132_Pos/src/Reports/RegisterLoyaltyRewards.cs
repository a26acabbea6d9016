/*
 * Carries a loyalty rewards report made of three record lists: activities, orders and rewards. The
 * report writes the base fields and then those three lists in that order, and Read takes them back
 * in the same order. The order list writes its count and then each order record.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    public class RegisterLoyaltyRewardsData : ReportData
    {
        public ActivityRecords ActivityRecords { get; set; }

        public OrderRecords OrderRecords { get; set; }

        public RewardRecords RewardRecords { get; set; }

        /// <summary>
        /// All three lists start empty so a new report can be filled before it is written.
        /// </summary>
        public RegisterLoyaltyRewardsData()
        {
            ActivityRecords = new ActivityRecords();
            OrderRecords = new OrderRecords();
            RewardRecords = new RewardRecords();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ActivityRecords = reader.ReadObject<ActivityRecords>();
            OrderRecords = reader.ReadObject<OrderRecords>();
            RewardRecords = reader.ReadObject<RewardRecords>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(ActivityRecords);
            writer.WriteObject(OrderRecords);
            writer.WriteObject(RewardRecords);
        }
    }

    [XmlSerializeIgnore]
    public class OrderRecord : ISerialize
    {
        public DateTime OrderTime { get; set; }

        public string LocationName { get; set; }

        /// <summary>
        /// EmployeeName may be null and uses the nullable-string methods; OrderId here is a string,
        /// not a number.
        /// </summary>
        [SerializeNull]
        public string EmployeeName { get; set; }

        public string OrderId { get; set; }

        public decimal Total { get; set; }

        public OrderRecord() {}
        
        /// <summary>
        /// Fields are read as time, location, employee, order id and total, matching Write; the
        /// order record's stream layout depends on this sequence.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            OrderTime = reader.ReadDateTime();
            LocationName = reader.ReadString();
            EmployeeName = reader.ReadStringNull();
            OrderId = reader.ReadString();
            Total = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteDateTime(OrderTime);
            writer.WriteString(LocationName);
            writer.WriteStringNull(EmployeeName);
            writer.WriteString(OrderId);
            writer.WriteDecimal(Total);
        }
    }

    [XmlSerializeIgnore]
    public class OrderRecords : List<OrderRecord>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Reads the count, presizes the list and reads that many order records; a count of
            // zero gives an empty list.
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderRecord>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (OrderRecord item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
