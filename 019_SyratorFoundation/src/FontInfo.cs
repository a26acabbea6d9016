/*
 * Describes a font by name, size and four style flags and carries it through a binary stream via
 * ISerialize and named XML values via IXmlSerialize. Clone copies every property through the full
 * constructor, and Equals compares all six, with the operators adding null handling on top. Name
 * may be null on every path: it is written with the null-aware string calls and hashed as 0.
 */
using System;

namespace Syrator.Foundation
{
    public class FontInfo :
        ISerialize,
        IXmlSerialize
    {
        [XmlSerializeDefault("false")]
        public bool Bold
        {
            get;
            set;
        }

        [XmlSerializeDefault("false")]
        public bool Italic
        {
            get;
            set;
        }

        [SerializeNull]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Size has no XML default attribute, and XML reading keeps the current value when it is
        /// missing.
        /// </summary>
        public float Size
        {
            get;
            set;
        }

        /// <summary>
        /// The setter is private, so only the constructor and deserialization set Strikeout.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool Strikeout
        {
            get;
            private set;
        }

        [XmlSerializeDefault("false")]
        public bool Underline
        {
            get;
            set;
        }

        public FontInfo()
        {

        }

        /// <summary>
        /// The style flags default to false, matching their XML defaults.
        /// </summary>
        public FontInfo(string name, float size, bool bold = false, bool italic = false, bool strikeout = false, bool underline = false)
        {
            Name = name;
            Size = size;
            Bold = bold;
            Italic = italic;
            Strikeout = strikeout;
            Underline = underline;
        }

        /// <summary>
        /// Two nulls compare equal and one null unequal; other pairs go through Equals.
        /// </summary>
        public static bool operator !=(FontInfo fontInfo1, FontInfo fontInfo2)
        {
            if (ReferenceEquals(fontInfo1, null) && ReferenceEquals(fontInfo2, null))
            {
                return false;
            }
            if (ReferenceEquals(fontInfo1, null) || ReferenceEquals(fontInfo2, null))
            {
                return true;
            }

            return !fontInfo1.Equals(fontInfo2);
        }

        public static bool operator ==(FontInfo fontInfo1, FontInfo fontInfo2)
        {
            if (ReferenceEquals(fontInfo1, null) && ReferenceEquals(fontInfo2, null))
            {
                return true;
            }
            if (ReferenceEquals(fontInfo1, null) || ReferenceEquals(fontInfo2, null))
            {
                return false;
            }

            return fontInfo1.Equals(fontInfo2);
        }

        public FontInfo Clone()
        {
            return new FontInfo(Name, Size, Bold, Italic, Strikeout, Underline);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Demands the exact runtime type, so a derived-class font never equals a plain
            // FontInfo.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            var other = (FontInfo)obj;
            // Name uses ordinal, case-sensitive string comparison, so "Serif" and "serif" differ.
            if (Bold != other.Bold || Italic != other.Italic || Name != other.Name || Size != other.Size || Strikeout != other.Strikeout || Underline != other.Underline)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return Bold.GetHashCode() ^ Italic.GetHashCode() ^ (Name?.GetHashCode() ?? 0) ^ Size.GetHashCode() ^ Strikeout.GetHashCode() ^ Underline.GetHashCode();
        }

        void ISerialize.Read(IReader reader)
        {
            // Field order Bold, Italic, Name, Size, Strikeout, Underline must match Write exactly;
            // ReadStringNull is the counterpart of WriteStringNull used there.
            Bold = reader.ReadBoolean();
            Italic = reader.ReadBoolean();
            Name = reader.ReadStringNull();
            Size = reader.ReadSingle();
            Strikeout = reader.ReadBoolean();
            Underline = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(Bold);
            writer.WriteBoolean(Italic);
            writer.WriteStringNull(Name);
            writer.WriteSingle(Size);
            writer.WriteBoolean(Strikeout);
            writer.WriteBoolean(Underline);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Missing flags reset to false, but a missing Name or Size falls back to the value
            // already on this object, so reading into a populated instance keeps them.
            Bold = reader.ReadBoolean("Bold", false);
            Italic = reader.ReadBoolean("Italic", false);
            Name = reader.ReadString("Name", Name);
            Size = reader.ReadSingle("Size", Size);
            Strikeout = reader.ReadBoolean("Strikeout", false);
            Underline = reader.ReadBoolean("Underline", false);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("Bold", Bold, false);
            writer.WriteBoolean("Italic", Italic, false);
            writer.WriteString("Name", Name);
            writer.WriteSingle("Size", Size);
            writer.WriteBoolean("Strikeout", Strikeout, false);
            writer.WriteBoolean("Underline", Underline, false);
        }
    }
}
