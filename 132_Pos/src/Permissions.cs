/*
 * Defines a permission setting with an Active flag, and a dictionary of permissions keyed by
 * integer. Permission stores its own field after those of SettingsObjectBase in each format. The
 * dictionary's binary form is a count followed by key and permission pairs. In its XML form it is
 * a series of Permission items, each keyed by its Id.
 */
namespace Pos
{
    using System;
    using Syrator.Foundation;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [System.Serializable]
    public class Permission : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// C-tor for the permissions class.
        /// </summary>
        public Permission()
        {
        }

        /// <summary>
        /// The base fields come first and then Active, matching the order in Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(Active);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // True is passed here and in Write, matching the XmlSerializeDefault attribute on
            // Active.
            Active = reader.ReadBoolean("Active", true);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("Active", Active, true);
        }
    }

    [System.Serializable]
    [XmlSerializeKey("Id")]
    public class Permissions : Dictionary<int, Permission>, ISerialize, IXmlSerialize
    {
        public Permissions()
        {
        }

        /// <summary>
        /// Passes runtime serialization data to the Dictionary base constructor, so the type marked
        /// Serializable can be rebuilt by that mechanism.
        /// </summary>
        public Permissions(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Reads maxP key and permission pairs in the order Write produced them. Entries already
        /// present stay in place, and Dictionary.Add throws if a key repeats.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int maxP = reader.ReadInt32();

            for (int i = 0; i < maxP; i++)
            {
                int key = reader.ReadInt32();
                Permission permission = reader.ReadObject<Permission>();
                this.Add(key, permission);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, Permission> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);
                Permission permission = pair.Value;
                writer.WriteObject(permission);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // In XML the key comes from each Permission's Id through the selector, not from a
            // separately stored key as in the binary form.
            reader.ReadObjectDictionaryItems<int, Permission>("Permission", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Permission", this);
        }
    }
}
