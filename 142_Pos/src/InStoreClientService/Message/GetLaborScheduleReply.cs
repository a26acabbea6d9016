/*
 * Reply with the labor schedule for one business date plus the time it was last modified. The
 * explicit ISerialize members only forward to protected virtual Read and Write, so a subclass can
 * override those to extend the format.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class GetLaborScheduleReply : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public DateTime ModifiedTime { get; set; }
        public LaborScheduleDay Schedule { get; set; }

        public GetLaborScheduleReply()
        {
        }

        [JsonConstructor]
        public GetLaborScheduleReply(DateTime businessDate, DateTime modifiedTime, LaborScheduleDay schedule)
        {
            BusinessDate = businessDate;
            ModifiedTime = modifiedTime;
            Schedule = schedule;
        }

        /// <summary>
        /// The binary order is BusinessDate, ModifiedTime, then the Schedule object; Read must
        /// consume them in this same order.
        /// </summary>
        protected virtual void Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteDateTime(ModifiedTime);
            writer.WriteObject(Schedule);
        }

        protected virtual void Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            ModifiedTime = reader.ReadDateTime();
            Schedule = reader.ReadObject<LaborScheduleDay>();
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

    }
}
