/*
 * Provides the common base for POS settings objects: id, entity id, deleted and locked flags, an
 * overridden flag and a name. It also holds extension methods that manage int-keyed dictionaries
 * of these objects. Binary and XML serialization enter through explicit interface members that
 * forward to protected virtual methods, which subclasses override by calling the base first and
 * then appending their own fields. Id allocation takes the highest existing key plus one, and
 * lookups fall back to null or the text Unknown when an id is missing.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Syrator.Foundation;
    using Syrator.Settings.Common;

    ///<summary>
    /// Base object for POS. Minor changes for 5.0.
    /// * Has EntityId
    /// * The name property declared in this class
    ///</summary>
    [Serializable]
    [DebuggerDisplay("[{Id}] {Name}")]
    public class SettingsObjectBase : ISerialize, ISoftDelete, IXmlSerialize, IUniqueKeyInt32, IEntityId
    {
        #region Public Properties

        public int Id { get; set; }

        [TypingIgnore]
        public Guid EntityId { get; set; }

        [XmlSerializeDefault("false")]
        [XmlSerializeName("Deleted")]
        public bool IsDeleted { get; set; }

        [XmlSerializeDefault("false")]
        [XmlSerializeName("Locked")]
        public bool IsLocked { get; set; }

        /// <summary>
        /// Kept in the binary form but never read or written as XML, so an XML load leaves its
        /// current value unchanged.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public bool IsOverridden { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        #endregion

        #region Constructors

        public SettingsObjectBase()
        {
            IsLocked = false;
        }
        #endregion
        #region Binary Serialization

        /// <summary>
        /// Fields are read in the fixed order Id, deleted, locked, overridden, Name, then EntityId.
        /// Write must emit the same order, or every later field, subclass fields included,
        /// misaligns.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            Id = reader.ReadInt32();

            IsDeleted = reader.ReadBoolean();
            IsLocked = reader.ReadBoolean();
            IsOverridden = reader.ReadBoolean();
            Name = reader.ReadStringNull();

            // A leading boolean says whether a Guid follows; when it is false, EntityId becomes
            // Guid.Empty.
            if (reader.ReadBoolean())
            {
                EntityId = reader.ReadGuid();
            }
            else
            {
                EntityId = Guid.Empty;
            }
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(Id);

            writer.WriteBoolean(IsDeleted);
            writer.WriteBoolean(IsLocked);
            writer.WriteBoolean(IsOverridden);
            writer.WriteStringNull(Name);
            writer.WriteGuidNull(EntityId);
        }

        /// <summary>
        /// The explicit interface members route to the virtual overloads so that subclass overrides
        /// run.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        #endregion

        #region Xml Serialization

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Missing Deleted or Locked values default to false, while a missing Id or Name keeps the
        /// current value.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            IsDeleted = reader.ReadBoolean("Deleted", false);
            IsLocked = reader.ReadBoolean("Locked", false);
            Name = reader.ReadString("Name", Name);

            // An IsDeleted value, when present, overrides Deleted, and presence is probed by
            // reading it as a string with null meaning absent. Example: Deleted true with
            // IsDeleted false gives IsDeleted false.
            if (reader.ReadString("IsDeleted", null) != null)
            {
                IsDeleted = reader.ReadBoolean("IsDeleted", false);
            }

            if (reader.ReadString("IsLocked", null) != null)
            {
                IsLocked = reader.ReadBoolean("IsLocked", false);
            }

            // A missing EntityId becomes Guid.Empty.
            EntityId = reader.ReadGuid("EntityId", Guid.Empty);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            // The third argument is the default value, the same one that Read falls back to.
            writer.WriteBoolean("Deleted", IsDeleted, false);
            writer.WriteBoolean("Locked", IsLocked, false);
            writer.WriteString("Name", Name);
            writer.WriteGuid("EntityId", EntityId, Guid.Empty);
        }

        #endregion
    }

    public static class SettingsObjectBaseExtensions
    {
        private const string Unknown = "Unknown";

        /// <summary>
        /// Uses the object's Id as the key. A duplicate Id makes Dictionary.Add throw, and a null
        /// object throws NullReferenceException.
        /// </summary>
        public static void Add<TObject> (this Dictionary<int, TObject> dictionary, TObject tObject)
            where TObject : SettingsObjectBase
        {
            dictionary.Add(tObject.Id, tObject);
        }

        /// <summary>
        /// Overwrites the object's Id with GetNextId before adding it. Example: keys 1, 4 and 7
        /// give id 8, which is returned.
        /// </summary>
        public static int AddNew<TObject>(this Dictionary<int, TObject> dictionary, TObject tObject)
            where TObject : SettingsObjectBase
        {
            if (tObject == null)
            {
                throw new ArgumentNullException("tObject");
            }

            var id = dictionary.GetNextId();
            tObject.Id = id;
            dictionary.Add(tObject);

            return id;
        }

        /// <summary>
        /// Adds in enumeration order; a duplicate Id throws and leaves the earlier items already
        /// added.
        /// </summary>
        public static void FromIEnumerable<TObject>(this Dictionary<int, TObject> dictionary, IEnumerable<TObject> list)
            where TObject : SettingsObjectBase
        {
            foreach (var tObject in list)
            {
                dictionary.Add(tObject.Id, tObject);
            }
        }

        public static TObject GetById<TObject> (this Dictionary<int, TObject> dictionary, int id)
            where TObject : SettingsObjectBase
        {
            // Returns null instead of throwing when the id is absent.
            return !dictionary.ContainsKey(id) ? null : dictionary[id];
        }

        public static string GetDisplayNameById<TObject>(this Dictionary<int, TObject> dictionary, int id)
            where TObject : SettingsObjectBase, IDisplayName
        {
            var tObject = !dictionary.ContainsKey(id) ? null : dictionary[id];
            // Gives Unknown both for a missing entry and for a null DisplayName.
            return tObject == null ? Unknown : tObject.DisplayName ?? Unknown;
        }

        public static string GetNameById<TObject>(this Dictionary<int, TObject> dictionary, int id)
            where TObject : SettingsObjectBase
        {
            var tObject = !dictionary.ContainsKey(id) ? null : dictionary[id];
            // Gives Unknown for a missing entry or a null Name.
            return tObject?.Name ?? Unknown;
        }

        public static int GetNextId<TObject>(this Dictionary<int, TObject> dictionary)
            where TObject : SettingsObjectBase
        {
            // Uses the keys, not the values' Ids, and never reuses gaps. Example: keys 2 and 9
            // give 10, keys {-5} give -4, and an empty dictionary gives 1.
            return dictionary.Count != 0 ? dictionary.Keys.Max() + 1 : 1;
        }

        public static int GetNextId<TObject>(this List<TObject> collection)
            where TObject : SettingsObjectBase
        {
            // The list version uses each item's Id instead; Ids 3 and 5 give 6, and an empty list
            // gives 1.
            return collection.Count != 0 ? collection.Max(i => i.Id) + 1 : 1;
        }
    }
}
