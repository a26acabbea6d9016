/*
 * Request recording a cash skim from a till: the amount, an employee id, a manager id and the
 * event time. Only TillNumber has a public setter; the other values come from the constructor or
 * from Read.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Utilities;
using Pos.State.Data;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class SkimCashRequest : RequestBase
    {
        public decimal Amount { get; private set; }
        public int TillNumber { get; set; }
        public int EmployeeID { get; private set; }
        public DateTime EventTime { get; private set; }
        public int ManagerId { get; private set; }

        public SkimCashRequest()
        {
        }

        [JsonConstructor]
        public SkimCashRequest(int tillNumber, int employeeID, DateTime eventTime, decimal amount, int managerId)
        {
            TillNumber = tillNumber;
            EmployeeID = employeeID;
            EventTime = eventTime;
            Amount = amount;
            ManagerId = managerId;
        }

        protected override void Read(IReader reader)
        {
            // After the base fields the order is TillNumber and EmployeeID (int32 each),
            // EventTime, Amount as decimal, then ManagerId (int32). Write uses the same sequence,
            // and the two must stay in step.
            base.Read(reader);
            TillNumber = reader.ReadInt32();
            EmployeeID = reader.ReadInt32();
            EventTime = reader.ReadDateTime();
            Amount = reader.ReadDecimal();
            ManagerId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TillNumber);
            writer.WriteInt32(EmployeeID);
            writer.WriteDateTime(EventTime);
            writer.WriteDecimal(Amount);
            writer.WriteInt32(ManagerId);
        }
    }
}
