/*
 * A list of job entries for the clocked-in report, with a lookup by job id and count-prefixed
 * serialization of its items.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class RegisterEmployeeJobDetails : List<RegisterEmployeeJobDetail>, ISerialize
    {
        /// <summary>
        /// Scans the list in order and returns the first entry whose JobId matches, or null if none
        /// does. If ids repeat, the later entries are never returned.
        /// </summary>
        public RegisterEmployeeJobDetail GetRegisterEmployeeJobDetail(int jobId)
        {
            foreach (var item in this)
            {
                if (item.JobId == jobId)
                {
                    return item;
                }
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // The list is pre-sized to the stored count, and then each entry is read as a nested
            // object.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<RegisterEmployeeJobDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
