/*
 * Records the date on which an employee gave fingerprint consent, identified by the target
 * employee id. Write sends the base fields, then the id, then the date, and Read takes them back
 * in that order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class SaveFingerprintConsentRequest : RequestBase
    {
        public DateTime FingerprintConsentDate { get; set; }

        public int TargetEmployeeId { get; set; }

        public SaveFingerprintConsentRequest()
        {
        }

        /// <summary>
        /// The JSON constructor lists the employee id first, the same order used on the wire.
        /// </summary>
        [JsonConstructor]
        public SaveFingerprintConsentRequest(int targetEmployeeId, DateTime fingerprintConsentDate)
        {
            TargetEmployeeId = targetEmployeeId;
            FingerprintConsentDate = fingerprintConsentDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TargetEmployeeId = reader.ReadInt32();
            FingerprintConsentDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TargetEmployeeId);
            writer.WriteDateTime(FingerprintConsentDate);
        }
    }
}
