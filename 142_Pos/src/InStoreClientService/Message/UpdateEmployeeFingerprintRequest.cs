/*
 * Serializes a fingerprint string for an employee, with an optional consent date. The nullable
 * date goes first, then the employee id, then the fingerprint, and Read follows the same order
 * after the base fields.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request to change an employee's fingerprint, with the date the employee consented.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateEmployeeFingerprintRequest : RequestBase
    {
        public DateTime? ConsentDate { get; private set; }

        public int UpdatedEmployeeId { get; private set; }

        public string Fingerprint { get; private set; }

        public UpdateEmployeeFingerprintRequest()
        {
        }

        [JsonConstructor]
        public UpdateEmployeeFingerprintRequest(DateTime? consentDate, int updatedEmployeeId, string fingerprint)
        {
            ConsentDate = consentDate;
            UpdatedEmployeeId = updatedEmployeeId;
            Fingerprint = fingerprint;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // ConsentDate is a nullable DateTime paired with WriteDateTimeNull. The id and
            // fingerprint are read only after it, so its encoding must match Write's exactly.
            ConsentDate = reader.ReadDateTimeNull();
            UpdatedEmployeeId = reader.ReadInt32();
            Fingerprint = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTimeNull(ConsentDate);
            writer.WriteInt32(UpdatedEmployeeId);
            writer.WriteStringNull(Fingerprint);
        }
    }
}
