/*
 * Stores a coin's active flag, its face value and its roll value on top of the fields of
 * SettingsObjectBase. Both the binary and the XML methods call the base method first and then
 * handle their own three fields, so the base data always comes first in the stream.
 */
namespace Pos
{
    [System.Serializable]
    public class Coin
        : SettingsObjectBase
    {
        [Syrator.Foundation.XmlSerializeDefault("true")]
        public bool Active { get; set; }
        public decimal Value { get; set; }
        public decimal RollValue { get; set; }

        /// <summary>
        /// base.Read must come first here because base.Write is called first in Write; the fields
        /// that follow must stay in the same order as Write.
        /// </summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);

            Active = reader.ReadBoolean();
            Value = reader.ReadDecimal();
            RollValue = reader.ReadDecimal();
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(Active);
            writer.WriteDecimal(Value);
            writer.WriteDecimal(RollValue);
        }

        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);

            // Active falls back to true, matching its attribute; Value and RollValue keep their
            // current values when their elements are missing.
            Active = reader.ReadBoolean("Active", true);
            Value = reader.ReadDecimal("Value", Value);
            RollValue = reader.ReadDecimal("RollValue", RollValue);
        }

        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("Active", Active, true);
            writer.WriteDecimal("Value", Value);
            writer.WriteDecimal("RollValue", RollValue);
        }
    }
}
