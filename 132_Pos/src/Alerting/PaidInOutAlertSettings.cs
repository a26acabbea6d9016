/*
 * Holds paid-in/out alert settings: an AlertIf comparison and a decimal Value, added after the
 * base fields. Each override calls the base first, so in binary the base fields come before
 * AlertIf and Value.
 */
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class PaidInOutAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public PaidInOutAlertSettings()
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The enum is stored as an Int32 in binary and through WriteEnum in XML, so both its
            // numeric values and its member names matter for stored data.
            AlertIf = (AlertIf)reader.ReadInt32();
            Value = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((int)AlertIf);
            writer.WriteDecimal(Value);
        }

        /// <summary>
        /// The empty constructor leaves AlertIf at its zero value and Value at 0 before these
        /// reads.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AlertIf = reader.ReadEnum(nameof(AlertIf), AlertIf);
            Value = reader.ReadDecimal(nameof(Value), Value);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum(nameof(AlertIf), AlertIf);
            writer.WriteDecimal(nameof(Value), Value);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        public AlertIf AlertIf
        {
            get;
            set;
        }

        public decimal Value
        {
            get;
            set;
        }
    }
}
