/*
 * Holds a raw bitmap's width, height, stride, pixel-format code and pixel bytes, and carries them
 * through both the binary and the XML serializers. Equality is by value over all five properties,
 * with a byte-by-byte comparison of the pixel data, and the == and != operators follow Equals. The
 * binary Read and Write must keep the same field order (Height, PixelFormat, RGBValues, Stride,
 * Width) because the stream has no field names.
 */
using System;
using System.Text;
using System.Linq;

namespace Syrator.Foundation
{
    public class BitmapInfo : ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>
        /// Required by ReadObject&lt;T&gt;'s new() constraint; ISerialize.Read then fills the
        /// properties.
        /// </summary>
        public BitmapInfo()
        {
        }

        /// <summary>
        /// The array is stored as given, not copied, so the caller's later changes show through
        /// RGBValues.
        /// </summary>
        public BitmapInfo(Int32 width, Int32 height, Int32 stride, Int32 pixelFormat, Byte[] rgbValues)
        {
            Width = width;
            Height = height;
            Stride = stride;
            PixelFormat = pixelFormat;
            RGBValues = rgbValues;
        }

        #endregion

        #region Properties

        public Int32 Height
        {
            get;
            private set;
        }

        public int PixelFormat
        {
            get;
            private set;
        }

        public Byte[] RGBValues
        { 
            get;
            private set;
        }

        public Int32 Stride
        {
            get;
            private set;
        }

        public Int32 Width
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Casting to object compares references, which avoids a recursive call into this operator.
        /// </summary>
        public static bool operator !=(BitmapInfo bitmapInfo1, BitmapInfo bitmapInfo2) 
        { 
            if ((object) bitmapInfo1 == null && (object) bitmapInfo2 == null)
            { 
                return false; 
            } 

            if((object) bitmapInfo1 == null || (object) bitmapInfo2 == null) 
            { 
                return true; 
            } 
            
            return !bitmapInfo1.Equals(bitmapInfo2); 
        }


        public static bool operator ==(BitmapInfo bitmapInfo1, BitmapInfo bitmapInfo2) 
        { 
            if ((object) bitmapInfo1 == null && (object) bitmapInfo2 == null)
            { 
                return true;
            } 

            if ((object) bitmapInfo1 == null || (object) bitmapInfo2 == null)
            { 
                return false; 
            } 

            return bitmapInfo1.Equals(bitmapInfo2);
        }

        public override Boolean Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so a derived instance never equals a base one.
            if (GetType() != obj.GetType()) 
            {
                return false;
            }

            BitmapInfo toCompare = (BitmapInfo)obj;

            if (Height != toCompare.Height ||
                PixelFormat != toCompare.PixelFormat ||
                !RGBValues.SequenceEqual(toCompare.RGBValues) ||
                Stride != toCompare.Stride ||
                Width != toCompare.Width)
            {
                return false;
            }
            
            return true;
        }
        

        /// <summary>
        /// Only the pixel array's length is hashed, which keeps the hash consistent with Equals
        /// while avoiding a pass over every byte.
        /// </summary>
        public override int GetHashCode()
        {
            return Height.GetHashCode() ^
                   PixelFormat.GetHashCode() ^
                   RGBValues.Length.GetHashCode() ^ 
                   Stride.GetHashCode() ^ 
                   Width.GetHashCode();
        }

        void ISerialize.Read(IReader reader)
        {
            Height = reader.ReadInt32();
            PixelFormat = reader.ReadInt32();
            RGBValues = reader.ReadByteArray();
            Stride = reader.ReadInt32(); 
            Width = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Height);
            writer.WriteInt32(PixelFormat);
            writer.WriteByteArray(RGBValues);
            writer.WriteInt32(Stride);
            writer.WriteInt32(Width);
        }

        /// <summary>
        /// Each property is read by element name, with its current value passed as the second
        /// argument.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Height = reader.ReadInt32("Height", Height);
            PixelFormat = reader.ReadInt32("PixelFormat", PixelFormat);
            RGBValues = reader.ReadByteArray("RGBValues", RGBValues);
            Stride = reader.ReadInt32("Stride", Stride);
            Width = reader.ReadInt32("Width", Width);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Height", Height);
            writer.WriteInt32("PixelFormat", PixelFormat);
            writer.WriteByteArray("RGBValues", RGBValues);
            writer.WriteInt32("Stride", Stride);
            writer.WriteInt32("Width", Width);
        }
        #endregion
    }
}
