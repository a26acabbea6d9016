/*
 * Groups job entries under a named setting, with Jobs holding the entries and JobNames a separate
 * string. The list is written as a count followed by each entry so that Read can rebuild it.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class LaborGroup : NamedSettingsObject
    {

        /// <summary>
        /// Starts with an empty list, so Write on a new group emits a count of 0 and no entries.
        /// </summary>
        public LaborGroup()
        {
            Jobs = new System.Collections.Generic.List<Pos.Settings.LaborGroupJob>();
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Pos.Settings.LaborGroupJob> Jobs { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string JobNames
        {
            get
            {
                return _jobNames;
            }
            set
            {
                SetProperty(ref _jobNames, value, "JobNames");
            }
        }
        private string _jobNames;
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            // The count sizes the list up front. A negative count would make the List constructor
            // throw.
            int jobsLength = reader.ReadInt32();
            Jobs = new System.Collections.Generic.List<LaborGroupJob>(jobsLength);
            for (int jobsIndex = 0; jobsIndex < jobsLength; jobsIndex++)
            {
                var jobsField = reader.ReadObject<LaborGroupJob>();
                Jobs.Add(jobsField);
            }
            // Assigned through the property, so SetProperty runs here, while Write reads the
            // backing field.
            JobNames = reader.ReadStringNull();
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Jobs.Count);
            foreach (var jobsField in Jobs)
            {
                writer.WriteObject(jobsField);
            }
            writer.WriteStringNull(_jobNames);
        }
    }
}
