/*
 * Copies the ordered id lists that version-5 settings XML kept on items, menus, menu items, menu
 * categories, modifier groups and online ordering into the position-numbered child collections of
 * the already loaded settings object. Execute loads the XML once and hands the reader to each
 * step. Most steps read one element into private version-5 shapes, index them by Id, and append
 * one child per id to each matching entity, with Position counting from 0 in list order. The steps
 * share _changed, which any addition or assignment sets and Execute returns.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Collections.Generic;

using XmlReader = Syrator.Foundation.XmlReader;

namespace Pos.Settings.Conversion
{
    using Item = Pos.Item;
    using OnlineOrderingModifierCode = Pos.OnlineOrderingModifierCode;

    [XmlSerializeIgnore]
    internal class From5To6Converter : ISettingsConverter
    {
        /// <summary>
        /// Set by any step that adds to or assigns into the settings; Execute returns it as the
        /// modified flag.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// Pairs each settings item with the version-5 Item of the same Id and appends its
        /// ingredient ids and modifier group ids as positioned children; for example
        /// IngredientItemIds [12, 7, 30] become ingredients (12, 0), (7, 1) and (30, 2). Settings
        /// items with no counterpart in the XML are left as they are.
        /// </summary>
        private void ConvertItemPositions(ILocationSettings settings, XmlReader xmlReader)
        {
            // A null list means the step has nothing to copy and returns without touching the
            // settings.
            List<Item5> items = xmlReader.ReadObjectList<List<Item5>, Item5>("Items", "Item", null);
            if (items != null)
            {
                // ToDictionary throws ArgumentException if two Item elements share an Id, so
                // duplicate ids stop the conversion.
                Dictionary<int, Item5> itemDictionary = items.ToDictionary(i => i.Id);
                foreach (Item item in settings.Items.Values)
                {
                    Item5 item5;
                    if (itemDictionary.TryGetValue(item.Id, out item5))
                    {
                        // Both id lists are checked separately, so an item can gain ingredients
                        // without modifier groups and the other way round.
                        if (!item5.IngredientItemIds.IsNullOrEmpty())
                        {
                            // The counter restarts at 0 for each item and each list, and the
                            // postfix increment gives the first id position 0.
                            short position = 0;
                            foreach (int idgredientItemId in item5.IngredientItemIds)
                            {
                                ItemIngredient itemIngredient = new ItemIngredient { ItemId = idgredientItemId, Position = position++ };
                                // Entries are appended; anything already in Ingredients stays
                                // ahead of them.
                                item.Ingredients.Add(itemIngredient);
                                _changed = true;
                            }
                        }
                        if (!item5.ModifierGroupIds.IsNullOrEmpty())
                        {
                            short position = 0;
                            foreach (int modifierGroupId in item5.ModifierGroupIds)
                            {
                                ItemModifierGroup itemModifierGroup = new ItemModifierGroup { ModifierGroupId = modifierGroupId, Position = position++ };
                                item.ModifierGroups.Add(itemModifierGroup);
                                _changed = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the settings' whole MenuCategories collection with the one read from the
        /// Categories element, discarding what was loaded before; nothing changes when that read
        /// yields null.
        /// </summary>
        private void ConvertMenuCategories(ILocationSettings settings, XmlReader xmlReader)
        {
            // The same Categories element is read again as MenuCategory5 entries by
            // ConvertMenuCategoryMenuItems, which must run after this step so that it fills the
            // categories assigned here.
            MenuCategories menuCategories = xmlReader.ReadObject<MenuCategories>("Categories", null);
            if (menuCategories != null)
            {
                settings.MenuCategories = menuCategories;
                _changed = true;
            }
        }
        private void ConvertMenuCategoryMenuItems(ILocationSettings settings, XmlReader xmlReader)
        {
            List<MenuCategory5> menuCategories = xmlReader.ReadObjectList<List<MenuCategory5>, MenuCategory5>("Categories", "MenuCategory", null);
            if (menuCategories != null)
            {
                // Maps each category Id to its Entries list as read; that list object is later
                // assigned to the category whole, with no per-position rebuilding as in the other
                // steps.
                Dictionary<int, MenuCategoryMenuItems> idToMenuItems = menuCategories.ToDictionary(i => i.Id, i => i.Items);
                foreach (MenuCategory menuCategory in settings.MenuCategories.Values)
                {
                    MenuCategoryMenuItems menuCategoryMenuItems;
                    // Categories whose entries are missing or empty keep their current Items.
                    if (idToMenuItems.TryGetValue(menuCategory.Id, out menuCategoryMenuItems) && !menuCategoryMenuItems.IsNullOrEmpty())
                    {
                        menuCategory.Items = menuCategoryMenuItems;
                        _changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as ConvertItemPositions, for menu items: the version-5 ModifierGroupIds of
        /// each MenuItem become MenuItemModifierGroup children numbered from 0.
        /// </summary>
        private void ConvertMenuItemModifierGroupPositions(ILocationSettings settings, XmlReader xmlReader)
        {
            List<MenuItem5> items = xmlReader.ReadObjectList<List<MenuItem5>, MenuItem5>("MenuItems", "MenuItem", null);
            if (items != null)
            {
                Dictionary<int, IdList> itemDictionary = items.ToDictionary(i => i.Id, i => i.ModifierGroupIds);
                foreach (MenuItem item in settings.MenuItems.Values)
                {
                    IdList modifierGroupIds;
                    if (itemDictionary.TryGetValue(item.Id, out modifierGroupIds) && !modifierGroupIds.IsNullOrEmpty())
                    {
                        short position = 0;
                        foreach (int modifierGroupId in modifierGroupIds)
                        {
                            MenuItemModifierGroup menuItemModifierGroup = new MenuItemModifierGroup { ModifierGroupId = modifierGroupId, Position = position++ };
                            item.ModifierGroups.Add(menuItemModifierGroup);
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each version-5 Menu's CategoryIds into MenuMenuCategory children on the matching
        /// menu, with Position following the id order in the XML.
        /// </summary>
        private void ConvertMenuMenuCategoryPositions(ILocationSettings settings, XmlReader xmlReader)
        {
            List<Menu5> items = xmlReader.ReadObjectList<List<Menu5>, Menu5>("Menus", "Menu", null);
            if (items != null)
            {
                Dictionary<int, List<int>> itemDictionary = items.ToDictionary(i => i.Id, i => i.CategoryIds);
                foreach (Menu item in settings.Menus.Values)
                {
                    List<int> categoryIds;
                    if (itemDictionary.TryGetValue(item.Id, out categoryIds) && !categoryIds.IsNullOrEmpty())
                    {
                        short position = 0;
                        foreach (int categoryId in categoryIds)
                        {
                            MenuMenuCategory menuMenuCategory = new MenuMenuCategory { MenuCategoryId = categoryId, Position = position++ };
                            item.Categories.Add(menuMenuCategory);
                            _changed = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns each version-5 ModifierGroup's ItemIds into ModifierGroupItem children on the
        /// matching modifier group, numbered from 0 in list order.
        /// </summary>
        private void ConvertModifierGroupItemPositions(ILocationSettings settings, XmlReader xmlReader)
        {
            List<ModifierGroup5> items = xmlReader.ReadObjectList<List<ModifierGroup5>, ModifierGroup5>("ModifierGroups", "ModifierGroup", null);
            if (items != null)
            {
                Dictionary<int, ModifierGroup5> idToModifierGroups = items.ToDictionary(i => i.Id);
                foreach (ModifierGroup modifierGroup in settings.ModifierGroups.Values)
                {
                    ModifierGroup5 modifierGroup5;
                    if (idToModifierGroups.TryGetValue(modifierGroup.Id, out modifierGroup5) && !modifierGroup5.ItemIds.IsNullOrEmpty())
                    {
                        short position = 0;
                        foreach (int itemId in modifierGroup5.ItemIds)
                        {
                            ModifierGroupItem modifierGroupItem = new ModifierGroupItem { ItemId = itemId, Position = position++ };
                            modifierGroup.Items.Add(modifierGroupItem);
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Receives the OnlineOrdering or CustomerPortal element reader chosen by Execute; a null
        /// reader means neither element exists and nothing is added.
        /// </summary>
        private void ConvertOnlineOrderingModifierCodePositions(ILocationSettings settings, XmlReader onlineOrderingReader)
        {
            if (onlineOrderingReader == null)
            {
                return;
            }
            IdList modifierCodeIds = onlineOrderingReader.ReadInt32List<IdList>("ModifierCodeIds", "ModifierCodeId", null);
            if (!modifierCodeIds.IsNullOrEmpty())
            {
                // Unlike the other steps the counter is an int, and there is one list for the
                // whole location rather than one per entity.
                int position = 0;
                OnlineOrderingModifierCodes modifierCodes = settings.Options.OnlineOrdering.ModifierCodes;
                foreach (int modifierCodeId in modifierCodeIds)
                {
                    OnlineOrderingModifierCode modifierCode = new OnlineOrderingModifierCode { ModifierCodeId = modifierCodeId, Position = position++ };
                    modifierCodes.Add(modifierCode);
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Loads the XML once and runs every step against the same reader; the steps touch
        /// different collections except the two menu category steps, whose order matters.
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader settingsXml = new XmlReader();
            settingsXml.Load(xml);

            ConvertMenuMenuCategoryPositions(settings, settingsXml);
            ConvertMenuItemModifierGroupPositions(settings, settingsXml);

            XmlReader optionsXml = settingsXml.GetObjectReader("Options");
            // The OnlineOrdering element is preferred; CustomerPortal is read only when
            // OnlineOrdering is absent.
            XmlReader onlineOrderingXml = optionsXml.GetObjectReader("OnlineOrdering") ?? optionsXml.GetObjectReader("CustomerPortal");
            ConvertOnlineOrderingModifierCodePositions(settings, onlineOrderingXml);
            
            ConvertItemPositions(settings, settingsXml);
            ConvertModifierGroupItemPositions(settings, settingsXml);
            // Must precede ConvertMenuCategoryMenuItems, because it replaces the MenuCategories
            // collection that step iterates.
            ConvertMenuCategories(settings, settingsXml);
            ConvertMenuCategoryMenuItems(settings, settingsXml);

            return _changed;
        }

        /// <summary>
        /// Read-only shape of a version-5 Item holding just the id lists this converter needs;
        /// Write throws NotSupportedException here, as in every nested version-5 type, so these
        /// types can only be read from XML.
        /// </summary>
        private class Item5 : IXmlSerialize
        {
            private int _id;
            private IdList _ingredientItemIds;
            private IdList _modifierGroupIds;

            internal int Id
            {
                get { return _id; }
            }

            internal IdList IngredientItemIds
            {
                get { return _ingredientItemIds; }
            }

            internal IdList ModifierGroupIds
            {
                get { return _modifierGroupIds; }
            }

            #region IXmlSerialize Members

            void IXmlSerialize.Read(IXmlReader reader)
            {
                // The current field value is passed as the default for a missing Id element.
                _id = reader.ReadInt32("Id", _id);
                _ingredientItemIds = reader.ReadInt32List<IdList>("IngredientItemIds", "IngredientItemId");
                _modifierGroupIds = reader.ReadInt32List<IdList>("ModifierGroupIds", "ModifierGroupId");
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                throw new System.NotSupportedException();
            }

            #endregion
        }

        private class Menu5 : IXmlSerialize
        {
            private List<int> _categoryIds; 

            private int _id;

            internal List<int> CategoryIds
            {
                get
                {
                    return _categoryIds;
                }
            }

            internal int Id
            {
                get { return _id; }
            }

            #region IXmlSerialize Members

            void IXmlSerialize.Read(IXmlReader reader)
            {
                // CategoryIds are read as List<int> rather than IdList, which is why
                // ConvertMenuMenuCategoryPositions indexes them by List<int>.
                _categoryIds = reader.ReadInt32List<List<int>>("CategoryIds", "CategoryId", _categoryIds);
                _id = reader.ReadInt32("Id", _id);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                throw new System.NotSupportedException();
            }

            #endregion
        }

        private class MenuCategory5 : IXmlSerialize
        {
            private int _id;
            private MenuCategoryMenuItems _items;

            internal int Id
            {
                get
                {
                    return _id;
                }
            }

            internal MenuCategoryMenuItems Items
            {
                get
                {
                    return _items;
                }
            }

            #region IXmlSerialize Members

            void IXmlSerialize.Read(IXmlReader reader)
            {
                _id = reader.ReadInt32("Id", _id);

                // Entries are read straight into MenuCategoryMenuItems, the type the current
                // settings use, so ConvertMenuCategoryMenuItems can assign the list without
                // converting it.
                _items = reader.ReadObjectList<MenuCategoryMenuItems, MenuCategoryMenuItem>("Entries", "Entry", null, XmlReadListOptions.None);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                throw new System.NotSupportedException();
            }

            #endregion
        }

        private class MenuItem5 : IXmlSerialize
        {
            private int _id;
            private IdList _modifierGroupIds;

            internal int Id
            {
                get { return _id; }
            }

            internal IdList ModifierGroupIds
            {
                get { return _modifierGroupIds; }
            }

            #region IXmlSerialize Members

            void IXmlSerialize.Read(IXmlReader reader)
            {
                _id = reader.ReadInt32("Id", _id);
                _modifierGroupIds = reader.ReadInt32List<IdList>("ModifierGroupIds", "ModifierGroupId", ModifierGroupIds);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                throw new System.NotSupportedException();
            }

            #endregion
        }

        /// <summary>
        /// Version-5 ModifierGroup shape exposing its Id and the ordered ItemIds for
        /// ConvertModifierGroupItemPositions.
        /// </summary>
        private class ModifierGroup5 : IXmlSerialize
        {
            private int _id;
            private IdList _itemIds;

            public int Id
            {
                get { return _id; }
            }
            public IdList ItemIds
            {
                get { return _itemIds; }
            }

            #region IXmlSerialize Members

            void IXmlSerialize.Read(IXmlReader reader)
            {
                _id = reader.ReadInt32("Id", _id);
                _itemIds = reader.ReadInt32List<IdList>("ItemIds", "ItemId");
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                throw new System.NotSupportedException();
            }

            #endregion
        }
    }
}
