/*
 * Defines a menu category settings object and a dictionary of categories keyed by int, and both
 * round-trip through the library's binary and XML readers and writers. A category holds a nullable
 * description and a list of menu item entries, and it can look up or remove entries by menu item
 * id. In binary form the dictionary writes a count followed only by the categories. Reading
 * rebuilds each key from the category's own Id, so a key that differed from its category's Id
 * comes back as that Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class MenuCategory : SettingsObjectBase
    {
        [SerializeNull]
        public string Description { get; set; }

        public MenuCategoryMenuItems Items { get; set; }

        public MenuCategory()
        {
            Items = new MenuCategoryMenuItems();
        }		

        /// <summary>
        /// Linear scan over Items that stops at the first entry whose MenuItemId matches; an empty
        /// list returns false.
        /// </summary>
        public bool ContainsMenuItem(int menuItemId)
        {
            foreach(var menuItem in Items)
            {
                if(menuItem.MenuItemId == menuItemId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt never shifts an entry that has not been checked yet. It
        /// removes every matching entry, not just the first; for example, ids [3, 5, 3] with 3
        /// leave [5].
        /// </summary>
        public void RemoveMenuItem(int menuItemId)
        {
            for(var i = Items.Count - 1; i >= 0; --i)
            {
                if(Items[i].MenuItemId == menuItemId)
                {
                    Items.RemoveAt(i);
                }
            }
        }

        #region Serialization

        /// <summary>
        /// Must consume fields in exactly the order Write(IWriter) emits them: base fields, then
        /// the nullable Description, then Items.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Description = reader.ReadStringNull();
            Items = reader.ReadObject<MenuCategoryMenuItems>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Description);
            writer.WriteObject(Items);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Description = reader.ReadString("Description", Description);
            Items = reader.ReadObjectList<MenuCategoryMenuItems, MenuCategoryMenuItem>("Items", "Item", Items, (XmlReadListOptions)1);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("Description", Description);
            writer.WriteObjectList("Items", "Item", Items);
        }

        #endregion
    }

    [Serializable, SerializeKey("Id"), XmlSerializeKey("Id")]
    public class MenuCategories : Dictionary<int, MenuCategory>, ISerialize, IXmlSerialize
    {
        #region Serialization
		
        public MenuCategories()
        {  
        }

        public MenuCategories(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; ++i)
            {
                var menuCategory = reader.ReadObject<MenuCategory>();
                // Dictionary.Add throws if two categories in the stream share an Id, so a
                // duplicate stops the read with the earlier categories already added.
                Add(menuCategory.Id, menuCategory);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Only the values follow the count, because Read(IReader) recovers each key from the
            // category's Id.
            writer.WriteInt32(Count);
            foreach(var pair in this)
            {
                var category = pair.Value;
                writer.WriteObject(category);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("MenuCategory", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("MenuCategory", this);
        }

        #endregion
    }
}
