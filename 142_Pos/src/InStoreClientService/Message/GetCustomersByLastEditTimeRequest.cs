/*
 * Carries a last-edit timestamp, a starting row index and a record cap, and writes them after the
 * RequestBase fields. The stream has no field names, so Read and Write must list the three values
 * in the same order: time, then index, then cap.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetCustomersByLastEditTimeRequest : RequestBase
    {
        public DateTime LastEditTime { get; set; }

        public int StartingRowIndex { get; set; }

        public int MaxRecords { get; set; }

        public GetCustomersByLastEditTimeRequest()
            : base()
        {
        }

        [JsonConstructor]
        public GetCustomersByLastEditTimeRequest(DateTime lastEditTime, int startingRowIndex, int maxRecords)
        {
            LastEditTime = lastEditTime;
            StartingRowIndex = startingRowIndex;
            MaxRecords = maxRecords;
        }

        protected override void Read(IReader reader)
        {
            // The base fields are read first here and written first in Write. Moving this call on
            // only one side would shift every later value into the wrong slot.
            base.Read(reader);
            LastEditTime = reader.ReadDateTime();
            StartingRowIndex = reader.ReadInt32();
            MaxRecords = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(LastEditTime);
            writer.WriteInt32(StartingRowIndex);
            writer.WriteInt32(MaxRecords);
        }
    }
}
