/*
 * Holds overtime alert settings: the shared base fields plus LimitByJob and a list of job ids.
 * Every override calls the base first, so the binary layout is the base fields, then LimitByJob as
 * a Boolean, then JobIds as a serialized object, and Read must keep that order.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class OvertimeAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public OvertimeAlertSettings()
        {
            LimitByJob = false;
            // Starting with an empty IdList keeps JobIds non-null until a read replaces it; the
            // binary read swaps in a new object taken from the stream.
            JobIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            LimitByJob = reader.ReadBoolean();
            JobIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(LimitByJob);
            writer.WriteObject(JobIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            LimitByJob = reader.ReadBoolean(nameof(LimitByJob), false);
            // The existing list is passed with the element names JobIds and JobId, the same names
            // Write uses for the list and its items.
            JobIds = reader.ReadInt32List<IdList>(nameof(JobIds), "JobId", JobIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(nameof(LimitByJob), LimitByJob, false);
            writer.WriteInt32List(nameof(JobIds), "JobId", JobIds);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        [XmlSerializeDefault("false")]
        public bool LimitByJob
        {
            get;
            set;
        }

        public IdList JobIds
        {
            get;
            set;
        }
    }
}
