/*
 * Holds a rounding switch, an optional rounding method and an optional round-to amount. In binary
 * they are stored as a bool, a nullable byte and a nullable decimal, and in XML by name.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class RoundingOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("false")]
        public bool IsEnabled { get; set; }

        [XmlSerializeDefault("null")]
        public RoundingMethod? RoundingMethod { get; set; }

        [XmlSerializeDefault("null")]
        public decimal? RoundToValue { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.IsEnabled = reader.ReadBoolean();
            // The enum travels as a nullable byte; null stays null through the cast, and any other
            // byte becomes that RoundingMethod value with no range check here.
            this.RoundingMethod = (RoundingMethod?)reader.ReadByteNull();
            this.RoundToValue = reader.ReadDecimalNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(this.IsEnabled);
            writer.WriteByteNull((byte?)this.RoundingMethod);
            writer.WriteDecimalNull(this.RoundToValue);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A missing IsEnabled reads as false, and the two nullable values are read without a
            // fallback argument, matching their null attribute defaults.
            this.IsEnabled = reader.ReadBoolean("IsEnabled", false);
            this.RoundingMethod = reader.ReadEnumNull<RoundingMethod>("RoundingMethod");
            this.RoundToValue = reader.ReadDecimalNull("RoundToValue");
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("IsEnabled", this.IsEnabled, false);
            writer.WriteEnumNull<RoundingMethod>("RoundingMethod", this.RoundingMethod);
            writer.WriteDecimalNull("RoundToValue", this.RoundToValue);
        }
    }
}
