using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos
{
    /// <summary>
    /// Pos menu item options.
    /// </summary>
    /// <seealso cref="List{MenuItemOption}" />
    /// <seealso cref="Serializer.ISerialize" />
    /// <seealso cref="Serializer.IXmlSerialize" />
    [Serializable]
    public class MenuItemOptions : List<MenuItemOption>, ISerialize, IXmlSerialize
    {
        ///////////////////////// METHODS //////////////////////
        #region ISerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The count prefix comes first and is followed by exactly that many options.
            int count = reader.ReadInt32();

            // Capacity is set ahead of time so the adds do not resize the list; a negative count
            // makes this setter throw.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                MenuItemOption item = reader.ReadObject<MenuItemOption>();
                // Items are appended to whatever the list already holds, in stream order, so
                // Position is not used here.
                Add(item);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (MenuItemOption item in this)
            {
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
            // Each child element is named MenuItemOption, which differs from the ItemOption name
            // MenuItem uses for its wrapper.
            reader.ReadObjectListItems("MenuItemOption", this);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("MenuItemOption", this);
        }

        #endregion
    }
}
