using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    /// <summary>
    /// Pos menu items.
    /// </summary>
    /// <seealso cref="Dictionary{int, MenuItem}" />
    /// <seealso cref="Serializer.ISerialize" />
    /// <seealso cref="Serializer.IXmlSerialize" />
    [Serializable]
    [SerializeKey("Id")]
    [XmlSerializeKey("Id")]
    public class MenuItems : Dictionary<int, MenuItem>, ISerialize, IXmlSerialize
    {
        ///////////// METHODS /////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItems"/> class.
        /// </summary>
        public MenuItems()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItems"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public MenuItems(SerializationInfo info, StreamingContext context)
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
            // The count prefix sets how many items follow; a count of zero or less adds nothing.
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                MenuItem item = reader.ReadObject<MenuItem>();
                // The key comes from the item's own Id instead of being stored in the stream;
                // Dictionary.Add throws if two items share an Id.
                Add(item.Id, item);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Unlike Menus, no key is written here, because the reader rebuilds each key from
            // item.Id.
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, MenuItem> pair in this)
            {
                MenuItem item = pair.Value;
                writer.WriteObject(item);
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
            // XML entries are also keyed by each item's Id, so duplicate Ids fail in the same way
            // as in the binary form.
            reader.ReadObjectDictionaryItems("MenuItem", k => k.Id, this);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("MenuItem", this);
        }

        #endregion
    }
}
