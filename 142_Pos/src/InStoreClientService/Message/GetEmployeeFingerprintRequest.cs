/*
 * Asks for the fingerprint of one employee identified by TargetEmployeeId. The ID is written as a
 * single Int32 after the base request fields and read back from the same position, so Read and
 * Write must stay aligned.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetEmployeeFingerprintRequest : RequestBase
    {
        public int TargetEmployeeId { get; set; }

        public GetEmployeeFingerprintRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetEmployeeFingerprintRequest(int targetEmployeeId)
        {
            this.TargetEmployeeId = targetEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.TargetEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this.TargetEmployeeId);
        }
    }
}
