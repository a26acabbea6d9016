/*
 * Keeps an image as raw bytes with a creation time and a version, and lets an int-keyed dictionary
 * of images round-trip through the binary reader and writer. Image appends its three fields after
 * the base class's fields. Images writes an entry count and then key and object pairs. Each Read
 * must consume values in exactly the order its matching Write produced them.
 */
using System;
using Syrator.Foundation;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeIgnore]
    public class Image : SettingsObjectBase
    {
        /// <summary>
        /// Neither Read nor Write touches Bitmap, so it is not part of the binary form.
        /// </summary>
        [SerializeIgnore]
        public BitmapInfo Bitmap { get; set; }
        [SerializeNull]
        public byte[] Bytes { get; set; }
        [SerializeNull]
        public DateTime CreatedTime { get; set; }
        public int Version { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.Bytes = reader.ReadByteArrayNull();
            // A stored null becomes DateTime.MinValue. Write passes the non-nullable value, so it
            // is saved back as MinValue rather than as null.
            this.CreatedTime = reader.ReadDateTimeNull() ?? System.DateTime.MinValue;
            this.Version = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByteArrayNull(this.Bytes);
            writer.WriteDateTimeNull(this.CreatedTime);
            writer.WriteInt32(this.Version);
        }
    }

    [Serializable]
    public class Images : Dictionary<int, Image>, ISerialize
    {
        public Images() : base() { }
        public Images(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                Image value = reader.ReadObject<Image>();
                // Add throws on a repeated key, and entries are added to whatever the dictionary
                // already holds.
                this.Add(key, value);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (KeyValuePair<int, Image> item in this)
            {
                int key = item.Key;
                writer.WriteInt32(key);
                Image value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
