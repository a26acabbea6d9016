using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Pos menus.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Menus : Dictionary<int, Menu>, ISerialize, IXmlSerialize
    {
        ///////////////////////// METHODS //////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="Menus"/> class.
        /// </summary>
        public Menus()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Menus"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The context.</param>
        /// <remarks>This is required by the serializer.</remarks>
        public Menus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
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
                // Each key is stored explicitly ahead of its menu and is used as the dictionary
                // key in place of the menu's Id.
                int key = reader.ReadInt32();
                Menu menu = reader.ReadObject<Menu>();
                // Dictionary.Add throws on a repeated key, which aborts the rest of the read.
                Add(key, menu);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var kvp in this)
            {
                int key = kvp.Key;
                // The key must precede the menu so it lines up with Read.
                writer.WriteInt32(key);

                Menu menu = kvp.Value;
                writer.WriteObject(menu);
            }
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Reads the specified validated reader.
        /// </summary>
        /// <param name="reader">The validated reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // On the XML path the key comes from menu.Id instead, so a stored key that differs
            // from Id only round-trips through the binary form.
            reader.ReadObjectDictionaryItems("Menu", k => k.Id, this);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Menu", this);
        }

        #endregion
    }
}
