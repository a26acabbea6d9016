/*
 * Request message identifying a shift by employee id and Guid, plus a reason id. The binary form
 * writes the base fields, then an Int32, a Guid and another Int32.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Deletes an employee's shift, with the reason.
    /// </summary>
    [XmlSerializeIgnore]
    public class DeleteShiftRequest : RequestBase
    {
        public int ShiftEmployeeId { get; private set; }

        public Guid ShiftId { get; private set; }

        public int ReasonId { get; private set; }

        public DeleteShiftRequest()
        {
        }

        [JsonConstructor]
        public DeleteShiftRequest(int shiftEmployeeId, Guid shiftId, int reasonId)
        {
            ShiftEmployeeId = shiftEmployeeId;
            ShiftId = shiftId;
            ReasonId = reasonId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The two Int32 fields sit on either side of the Guid. Reading them in another order
            // would swap the employee and reason ids with no error.
            ShiftEmployeeId = reader.ReadInt32();
            ShiftId = reader.ReadGuid();
            ReasonId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ShiftEmployeeId);
            writer.WriteGuid(ShiftId);
            writer.WriteInt32(ReasonId);
        }
    }
}
