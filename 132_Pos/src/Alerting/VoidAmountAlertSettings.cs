/*
 * Holds void amount alert settings: an AlertIf comparison, a PostCloseOnly flag and a decimal
 * Value, after the base fields. Every override calls the base first, so the binary layout is the
 * base fields, then AlertIf as Int32, PostCloseOnly and Value. XML stores the same three fields
 * under their property names.
 */
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class VoidAmountAlertSettings : AlertSettings
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public VoidAmountAlertSettings()
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The flag sits between the enum and the decimal in both binary methods; moving it in
            // only one of them would misread Value.
            AlertIf = (AlertIf)reader.ReadInt32();
            PostCloseOnly = reader.ReadBoolean();
            Value = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((int)AlertIf);
            writer.WriteBoolean(PostCloseOnly);
            writer.WriteDecimal(Value);
        }

        /// <summary>
        /// The constructor sets nothing, so before these reads a new object has AlertIf at its zero
        /// value, PostCloseOnly false and Value 0.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AlertIf = reader.ReadEnum(nameof(AlertIf), AlertIf);
            PostCloseOnly = reader.ReadBoolean(nameof(PostCloseOnly), PostCloseOnly);
            Value = reader.ReadDecimal(nameof(Value), Value);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum(nameof(AlertIf), AlertIf);
            writer.WriteBoolean(nameof(PostCloseOnly), PostCloseOnly);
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

        public bool PostCloseOnly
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
