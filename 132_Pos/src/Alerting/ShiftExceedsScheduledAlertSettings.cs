/*
 * Holds settings for alerting when a shift runs past its schedule: an AlertIf comparison, a
 * variance count and an optional job filter, after the base fields. Each override calls the base
 * first. The binary layout is therefore the base fields, then AlertIf as Int32, AlertIfVariance,
 * LimitByJob and JobIds.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class ShiftExceedsScheduledAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public ShiftExceedsScheduledAlertSettings()
        {
            LimitByJob = false;
            // Only LimitByJob and JobIds are set here; AlertIf and AlertIfVariance keep their type
            // defaults (0 for the variance), not the GreaterThan and 1 that the XML code uses.
            JobIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AlertIf = (AlertIf)reader.ReadInt32();
            AlertIfVariance = reader.ReadInt32();
            LimitByJob = reader.ReadBoolean();
            JobIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((int)AlertIf);
            writer.WriteInt32(AlertIfVariance);
            writer.WriteBoolean(LimitByJob);
            writer.WriteObject(JobIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The literals GreaterThan, 1 and false appear here, in Write's third arguments and in
            // the XmlSerializeDefault attributes, and they must agree; changing a default means
            // editing all three places.
            AlertIf = reader.ReadEnum(nameof(AlertIf), AlertIf.GreaterThan);
            AlertIfVariance = reader.ReadInt32(nameof(AlertIfVariance), 1);
            LimitByJob = reader.ReadBoolean(nameof(LimitByJob), false);
            // JobIds is read with the element names JobIds and JobId, the same pair Write uses,
            // and the current list is passed along.
            JobIds = reader.ReadInt32List<IdList>(nameof(JobIds), "JobId", JobIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum(nameof(AlertIf), AlertIf, AlertIf.GreaterThan);
            writer.WriteInt32(nameof(AlertIfVariance), AlertIfVariance, 1);
            writer.WriteBoolean(nameof(LimitByJob), LimitByJob, false);
            writer.WriteInt32List(nameof(JobIds), "JobId", JobIds);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        [XmlSerializeDefault("AlertIf.GreaterThan")]
        public AlertIf AlertIf
        {
            get;
            set;
        }

        [XmlSerializeDefault("1")]
        public int AlertIfVariance
        {
            get;
            set;
        }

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
