/*
 * Holds a colour as four byte channels (A, R, G, B) and carries it through a binary stream via
 * ISerialize and named XML values via IXmlSerialize. Equality compares all four channels, and the
 * operators add null handling on top of Equals. FromInt32 and ToInt32 pack the channels into one
 * int in A, R, G, B byte order.
 */
using System;

namespace Syrator.Foundation
{
    public class ColorInfo :
        ISerialize,
        IXmlSerialize
    {
        /// <summary>
        /// The 255 here matches the XML fallback passed to the Read and Write calls below, so
        /// change them together.
        /// </summary>
        [XmlSerializeDefault("255")]
        public byte A
        {
            get;
            set;
        }

        [XmlSerializeDefault("0")]
        public byte B
        {
            get;
            set;
        }

        [XmlSerializeDefault("0")]
        public byte G
        {
            get;
            set;
        }

        [XmlSerializeDefault("0")]
        public byte R
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every channel at 0, A included, unlike the three-argument constructor and the XML
        /// fallback, which both use 255.
        /// </summary>
        public ColorInfo()
        {

        }

        public ColorInfo(byte r, byte g, byte b)
        {
            A = 255;
            R = r;
            G = g;
            B = b;
        }

        public ColorInfo(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public ColorInfo Clone()
        {
            return new ColorInfo(A, R, G, B);
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal; only two non-null operands reach Equals.
        /// </summary>
        public static bool operator !=(ColorInfo colorInfo1, ColorInfo colorInfo2)
        {
            if (ReferenceEquals(colorInfo1, null) && ReferenceEquals(colorInfo2, null))
            {
                return false;
            }
            if (ReferenceEquals(colorInfo1, null) || ReferenceEquals(colorInfo2, null))
            {
                return true;
            }

            return !colorInfo1.Equals(colorInfo2);
        }

        public static bool operator ==(ColorInfo colorInfo1, ColorInfo colorInfo2)
        {
            if (ReferenceEquals(colorInfo1, null) && ReferenceEquals(colorInfo2, null))
            {
                return true;
            }
            if (ReferenceEquals(colorInfo1, null) || ReferenceEquals(colorInfo2, null))
            {
                return false;
            }

            return colorInfo1.Equals(colorInfo2);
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
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a plain ColorInfo.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            ColorInfo other = (ColorInfo)obj;
            if (this.A != other.A || this.B != other.B || this.G != other.G || this.R != other.R)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// BitConverter uses the machine byte order, so on a little-endian machine 0x04030201 gives
        /// A=1, R=2, G=3, B=4; ToInt32 reverses this on the same machine.
        /// </summary>
        public static ColorInfo FromInt32(int value)
        {
            var bytes = BitConverter.GetBytes(value);
            return new ColorInfo(bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        public override int GetHashCode()
        {
            // XOR of the four channel values, so colours that only swap channels, such as R=1,G=2
            // and R=2,G=1, share a hash but still differ in Equals.
            return A.GetHashCode() ^ B.GetHashCode() ^ G.GetHashCode() ^ R.GetHashCode();
        }

        public int ToInt32()
        {
            return BitConverter.ToInt32(new[] { A, R, G, B }, 0);
        }

        /// <summary>
        /// Binary order is A, B, G, R, unlike the constructors; Write must keep the same order or
        /// stored colours read back with channels swapped.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.A = reader.ReadByte();
            this.B = reader.ReadByte();
            this.G = reader.ReadByte();
            this.R = reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte(this.A);
            writer.WriteByte(this.B);
            writer.WriteByte(this.G);
            writer.WriteByte(this.R);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A missing A falls back to 255 and a missing colour channel to 0.
            this.A = reader.ReadByte("A", 255);
            this.B = reader.ReadByte("B", 0);
            this.G = reader.ReadByte("G", 0);
            this.R = reader.ReadByte("R", 0);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteByte("A", this.A, 255);
            writer.WriteByte("B", this.B, 0);
            writer.WriteByte("G", this.G, 0);
            writer.WriteByte("R", this.R, 0);
        }
    }
}
