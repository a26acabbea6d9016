/*
 * Describes a gift card filter: a Bottom and Top pair of 64-bit values, flag bits in Type, a list
 * of location ids and a date range, all serialized after the base settings in binary and XML form.
 * FilterLocations and FilterDateRange store nothing themselves; each reads and writes a single bit
 * of Type, so Type is the only stored record of which of these filters is on.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class GiftCardFilter : SettingsObjectBase
    {
        public UInt64 Bottom { get; set; }
        public UInt64 Top { get; set; }
        public GiftCardFilterType Type { get; set; }
        public bool FilterLocations
        {
            // Returns true only when the Locations bit is set in Type, whatever other bits are
            // also set.
            get { return (this.Type & GiftCardFilterType.Locations) == GiftCardFilterType.Locations; }
            set
            {
                bool isSet = this.FilterLocations;
                if (isSet != value)
                {
                    // Setting ORs the bit in and clearing ANDs Type with the bit's complement, so
                    // other bits survive. For example, with Type = Locations | DateRange,
                    // assigning false leaves just DateRange.
                    if (value)
                    {
                        this.Type |= GiftCardFilterType.Locations;
                    }
                    else
                    {
                        this.Type &= ~GiftCardFilterType.Locations;
                    }
                }
            }
        }
        public bool FilterDateRange
        {
            get { return (this.Type & GiftCardFilterType.DateRange) == GiftCardFilterType.DateRange; }
            set
            {
                bool isSet = this.FilterDateRange;
                if (isSet != value)
                {
                    if (value)
                    {
                        this.Type |= GiftCardFilterType.DateRange;
                    }
                    else
                    {
                        this.Type &= ~GiftCardFilterType.DateRange;
                    }
                }
            }
        }
        public GuidList ValidLocationIds { get; set; }
        public DateRange ValidDateRange { get; set; }

        public GiftCardFilter() : base()
        {
            // Both members start as new objects rather than null. The XML read passes these
            // objects as the fallbacks for their elements.
            ValidLocationIds = new GuidList();
            ValidDateRange = new DateRange();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Bottom = reader.ReadUInt64();
            Top = reader.ReadUInt64();
            // Type goes to the stream as one byte, so only flag combinations up to 255 survive a
            // binary round trip.
            Type = (GiftCardFilterType)reader.ReadByte();
            ValidLocationIds = reader.ReadObject<GuidList>();
            ValidDateRange = reader.ReadObject<DateRange>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteUInt64(Bottom);
            writer.WriteUInt64(Top);
            writer.WriteByte((byte)Type);
            writer.WriteObject(ValidLocationIds);
            writer.WriteObject(ValidDateRange);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Bottom = reader.ReadUInt64("Bottom", Bottom);
            Top = reader.ReadUInt64("Top", Top);
            Type = reader.ReadEnum("Type", Type);
            ValidLocationIds = reader.ReadGuidList<GuidList>("ValidLocationIds", "ValidLocationId", ValidLocationIds);
            ValidDateRange = reader.ReadObject("ValidDateRange", ValidDateRange);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteUInt64("Bottom", Bottom);
            writer.WriteUInt64("Top", Top);
            writer.WriteEnum("Type", Type);
            writer.WriteGuidList("ValidLocationIds", "ValidLocationId", this.ValidLocationIds);
            writer.WriteObject("ValidDateRange", ValidDateRange);
        }
    }
}
