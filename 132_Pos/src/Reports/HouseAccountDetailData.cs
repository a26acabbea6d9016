/*
 * Holds a house account detail report of individual transactions and moves it through the stream
 * format. HouseAccountDetailData extends ReportData and writes its detail list after the base
 * fields. HouseAccountDetailDetails writes a count and then each HouseAccountDetailDetail. Each
 * detail moves time, amount, account name, account number, order id and formatted order id in one
 * fixed order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class HouseAccountDetailData : ReportData
    {
        public HouseAccountDetailDetails Details { get; set; }

        public HouseAccountDetailData()
        {
            Details = new HouseAccountDetailDetails();
        }

        /// <summary>
        /// Stores the caller's list itself, so the report and the caller share one list.
        /// </summary>
        public HouseAccountDetailData(HouseAccountDetailDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // Base fields must be consumed before the details, since Write emits them first.
            base.Read(reader);
            Details = reader.ReadObject<HouseAccountDetailDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class HouseAccountDetailDetail : ISerialize
    {
        public DateTime TransactionTime { get; set; }
        public decimal Amount { get; set; }
        public string AccountName { get; set; }
        public string AccountNumber { get; set; }
        public long OrderId { get; set; }
        /// <summary>
        /// Kept and serialized alongside OrderId, so both the numeric id and its text form survive
        /// a round trip.
        /// </summary>
        public string OrderIdFormatted { get; set; }

        public HouseAccountDetailDetail()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // Read takes the six values in the same sequence Write emits them. The 64-bit order id
            // comes fifth, between the account number and its formatted string.
            TransactionTime = reader.ReadDateTime();
            Amount = reader.ReadDecimal();
            AccountName = reader.ReadString();
            AccountNumber = reader.ReadString();
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(TransactionTime);
            writer.WriteDecimal(Amount);
            writer.WriteString(AccountName);
            writer.WriteString(AccountNumber);
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
        }
    }

    public sealed class HouseAccountDetailDetails : List<HouseAccountDetailDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list. A negative count makes the Capacity setter throw
            // ArgumentOutOfRangeException.
            Capacity = count;
            for (var index = 0; index < count; ++index)
            {
                var arg = reader.ReadObject<HouseAccountDetailDetail>();
                Add(arg);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count written here is the loop bound Read uses.
            writer.WriteInt32(Count);
            foreach (var houseAccountDetailDetail in this)
            {
                writer.WriteObject(houseAccountDetailDetail);
            }
        }
    }
}
