/*
 * Carries the target employee id and a new card number. Write sends the id as a 32-bit int and
 * then the number as a string, and Read takes them back in that order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request to change an employee's card number.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateEmployeeCardRequest : RequestBase
    {
        public int UpdatedEmployeeId { get; private set; }

        public string CardNumber { get; private set; }

        public UpdateEmployeeCardRequest()
        {
        }

        /// <summary>
        /// Newtonsoft matches these parameter names to JSON property names. Because the setters are
        /// private, renaming a parameter would leave its property at its default.
        /// </summary>
        [JsonConstructor]
        public UpdateEmployeeCardRequest(int updatedEmployeeId, string cardNumber)
        {
            UpdatedEmployeeId = updatedEmployeeId;
            CardNumber = cardNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            UpdatedEmployeeId = reader.ReadInt32();
            CardNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(UpdatedEmployeeId);
            writer.WriteStringNull(CardNumber);
        }
    }
}
