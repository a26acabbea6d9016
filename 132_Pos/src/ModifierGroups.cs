using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    /// <summary>
    /// Pos modifier groups.
    /// </summary>
    /// <seealso cref="Dictionary{int, ModifierGroup}" />
    /// <seealso cref="Serializer.ISerialize" />
    /// <seealso cref="Serializer.IXmlSerialize" />
    [Serializable]
    [XmlSerializeKey("Id")]
    public class ModifierGroups : Dictionary<int, ModifierGroup>, ISerialize, IXmlSerialize
    {
        ///////////////////////// METHODS //////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifierGroups"/> class.
        /// </summary>
        public ModifierGroups()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifierGroups"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The context.</param>
        public ModifierGroups(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifierGroups"/> class.
        /// </summary>
        public ModifierGroups(IEnumerable<ModifierGroup> values)
        {
            // FromIEnumerable is an extension not shown here; its keying and duplicate handling
            // aren't visible.
            this.FromIEnumerable(values);
        }

        #region ISerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                // The stored key is read before its group and is used in place of the group's Id.
                int key = reader.ReadInt32();

                ModifierGroup modifierGroup = reader.ReadObject<ModifierGroup>();

                // A repeated key makes Dictionary.Add throw part way through, leaving only the
                // groups read so far.
                Add(key, modifierGroup);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, ModifierGroup> pair in this)
            {
                int key = pair.Key;
                // The key is written ahead of each group so Read sees key then object.
                writer.WriteInt32(key);

                ModifierGroup modifierGroup = pair.Value;
                writer.WriteObject(modifierGroup);
            }
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // On the XML path keys come from each group's Id, so a key that differs from Id
            // survives only the binary form.
            reader.ReadObjectDictionaryItems("ModifierGroup", k => k.Id, this);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("ModifierGroup", this);
        }

        #endregion
    }
}
