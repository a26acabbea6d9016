/*
 * Holds auto clock-out alert settings: the shared base fields plus a LimitByJob flag and a list of
 * job ids. Each Read and Write override runs the base first and then its two own fields, so binary
 * streams keep the base fields ahead of LimitByJob and JobIds.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class AutoClockOutAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public AutoClockOutAlertSettings()
        {
            // JobIds starts as an empty list rather than null, so an object built in code has a
            // list to write.
            LimitByJob = false;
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

            // The false literal here and in Write's third argument matches the XmlSerializeDefault
            // attribute on LimitByJob, so a change to the default must be made in all three.
            LimitByJob = reader.ReadBoolean(nameof(LimitByJob), false);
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
