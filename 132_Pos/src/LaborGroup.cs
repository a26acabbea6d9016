/*
 * A labor group settings object that adds a list of job ids and a job names string to the base
 * settings fields. Each override calls the base first, so the base fields come before JobIds and
 * JobNames in both binary and XML output. Reads must follow the same order.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class LaborGroup : SettingsObjectBase
    {
        public IdList JobIds { get; set; }
        
        [SerializeNull]
        public string JobNames { get; set; }

        public LaborGroup()
        {
            JobIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            JobIds = reader.ReadObject<IdList>();
            JobNames = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
                   
            // The IdList is passed cast to ISerialize here, while Read reads it back as an IdList.
            writer.WriteObject(JobIds as ISerialize);
            writer.WriteStringNull(JobNames);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            JobIds = reader.ReadInt32List<IdList>("JobIds", "JobId", JobIds, XmlReadListOptions.None);
            JobNames = reader.ReadString("JobNames", JobNames);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32List("JobIds", "JobId", JobIds);
            writer.WriteString("JobNames", JobNames);
        }
    }
}
