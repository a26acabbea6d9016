/*
 * Holds cash-in-drawer alert settings: an AlertIf comparison and a decimal Value, on top of the
 * base fields. Read and Write chain to the base first, so the binary order is the base fields,
 * then AlertIf, then Value.
 */
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class CashInDrawerAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public CashInDrawerAlertSettings()
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // AlertIf travels as an Int32 in the binary form, so its enum members must keep their
            // numbers for stored data to load; XML writes it through WriteEnum instead.
            AlertIf = (AlertIf)reader.ReadInt32();
            Value = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((int)AlertIf);
            writer.WriteDecimal(Value);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Before these reads a new object holds AlertIf's zero value and a Value of 0, because
            // the constructor sets nothing.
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
