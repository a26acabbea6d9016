/*
 * Carries an employee id with a PIN string and a salt string. Write emits the id as a 32-bit int
 * and the two strings with the Null string writer, and Read takes them back in the same order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request to change an employee's PIN.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateEmployeePinRequest : RequestBase
    {
        public int UpdatedEmployeeId { get; private set; }

        public string Pin { get; private set; }

        public string PinSalt { get; private set; }

        public UpdateEmployeePinRequest()
        {
        }

        [JsonConstructor]
        public UpdateEmployeePinRequest(int updatedEmployeeId, string pin, string pinSalt)
        {
            UpdatedEmployeeId = updatedEmployeeId;
            Pin = pin;
            PinSalt = pinSalt;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            UpdatedEmployeeId = reader.ReadInt32();
            // Pin and PinSalt are both strings, so swapping these two reads would compile and run
            // while exchanging their values.
            Pin = reader.ReadStringNull();
            PinSalt = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(UpdatedEmployeeId);
            writer.WriteStringNull(Pin);
            writer.WriteStringNull(PinSalt);
        }
    }
}
