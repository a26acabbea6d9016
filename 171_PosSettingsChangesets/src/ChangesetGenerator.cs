using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Syrator.Settings.Common;
using Pos.Settings.Changes;
using Pos.Settings.Utilities;
using Pos.Utilities;

namespace Pos.Settings.Changesets
{
    using Item = Pos.Settings.Changes.Item;

    /// <summary>
    ///     Utility class that manages the process of generating a <see cref="Changeset"/>
    ///     based on the modified graph of a <see cref="NodeSettings"/> object.
    ///     Only for use by the <see cref="GenerateChangesetTask"/> class.
    /// </summary>
    public class ChangesetGenerator
    {
        /// <summary>
        /// Filled lazily per concrete type and shared across all generators, so it is concurrent
        /// while the registration table below is only written by the static constructor.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<IdentifyingProperty>> _identifyingPropertiesLookup = new ConcurrentDictionary<Type, List<IdentifyingProperty>>();
        /// <summary>
        /// These are never copied from tracked modifications, because Id is written by the
        /// identifying step and deletion is expressed by the item kind itself.
        /// </summary>
        private static readonly HashSet<string> _ignoredProperties = new HashSet<string> { "Id", "IsDeleted", "OwnerId" };
        private static readonly HashSet<Type> _immutableTypes = new HashSet<Type>();
        private static readonly Dictionary<Type, List<IdentifyingProperty>> _registeredIdentifyingProperties = new Dictionary<Type, List<IdentifyingProperty>>();

        static ChangesetGenerator()
        {
            // Types listed here are written whole on first sight instead of as a per-property
            // diff, so every public property reaches the changeset.
            _immutableTypes = new HashSet<Type>() { typeof(Color) };

            RegisterIdentifyingProperties();
        }

        private readonly Changeset _changeset = new Changeset();
        /// <summary>
        /// Per-instance cache of alias strings by settings type; a type with no alias is looked up
        /// again each time, since only hits are stored.
        /// </summary>
        private readonly Dictionary<Type, string> _derivedTypeAliasLookup = new Dictionary<Type, string>();
        /// <summary>
        /// Keyed by the backslash path string, so two modified objects sharing a prefix reuse the
        /// same items instead of creating duplicates.
        /// </summary>
        private readonly Dictionary<string, Item> _itemLookup = new Dictionary<string, Item>();
        private readonly List<ModifiedObject> _modifiedObjects;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="modifiedObjects">Collection of settings that have been modified.</param>
        internal ChangesetGenerator(IEnumerable<ModifiedObject> modifiedObjects)
        {
            _modifiedObjects = modifiedObjects.ToList();
        }

        /// <summary>
        ///     Adds all public properties of the object to the corresponding <para>PropertiedItem</para>
        /// </summary>
        /// <param name="sourceObject">Source object from which to take the properties from. </param>
        /// <param name="propertiedItem">Target <para>PropertiedItem</para> where the properties will be added to. </param>
        private void AddAllProperties(object sourceObject, PropertiedItem propertiedItem)
        {
            // Interface-typed properties are skipped below, and every other readable public
            // property is written even if unchanged.
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty;
            var properties = sourceObject.GetType().GetProperties(flags).Where(i => !i.PropertyType.IsInterface);

            foreach (var propertyInfo in properties)
            {
                var value = ValueConverter.ToString(propertyInfo.GetValue(sourceObject, null));

                propertiedItem.Properties.Add(new Property(propertyInfo.Name, value));
            }
        }

        /// <summary>
        ///     Adds the changed properties of an object to the corresponding <see cref="PropertiedItem"/>.
        ///     This method checks the modifications of the <see cref="ModifiedTracker"/> and adds all the modified
        ///     properties to the corresponding <see cref="PropertiedItem"/>.
        /// </summary>
        /// <param name="modifiedObject"> The <see cref="ModifiedObject"/> which has properties that have been modified. </param>
        /// <param name="propertiedItem"> The <see cref="PropertiedItem"/> the properties are being added to. </param>
        private void AddChangedProperties(ModifiedObject modifiedObject, PropertiedItem propertiedItem)
        {
            var modifiedTracker = (ModifiedTracker)modifiedObject.SettingsObject.SetPropertyBehavior;
            // Properties already present, such as Id and identifying values, win over tracked
            // modifications of the same name, so no name appears twice.
            var alreadyAddedNames = new HashSet<string>(propertiedItem.Properties.Select(i => i.Name));

            foreach (var modification in modifiedTracker.Modifications) {
                if (!_ignoredProperties.Contains(modification.PropertyName)
                    && !alreadyAddedNames.Contains(modification.PropertyName)) {
                    var value = ValueConverter.ToString(modification.NewValue);

                    propertiedItem.Properties.Add(new Property(modification.PropertyName, value));
                }
            }
        }

        /// <summary>
        ///     Adds all the identifying properties (such as those properties of the keyed settings that separate it from others)
        ///     to the corresponding instance of <see cref="PropertiedItem"/>.
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="propertiedItem"></param>
        private void AddIdentifyingProperties(KeyedSettingsObject setting, PropertiedItem propertiedItem)
        {
            // Id is always first, followed by registered identifying values in the order the type
            // hierarchy is walked, from the concrete type upward.
            propertiedItem.Properties.Add(new Property("Id", ValueConverter.ToString(setting.Id)));

            foreach (var identifyingProperty in GetIdentifyingPropertiesForType(setting.GetType()))
            {
                var property = new Property(identifyingProperty.Name, ValueConverter.ToString(identifyingProperty.GetValue(setting)));
                propertiedItem.Properties.Add(property);
            }
        }

        /// <summary>
        ///     Overloaded create item method based on which type the <see cref="NodeSettingsPathEntry"/> represents.
        /// </summary>
        /// <param name="pathEntry"> The the path entry from which to create the item from.  </param>
        /// <returns> Returns the instance of a <see cref="ItemTuple"/>. </returns>
        private ItemTuple CreateItem(NodeSettingsPathEntry pathEntry)
        {
            // A path step with a property is a named member of its parent; a step without one is
            // an element of a settings list.
            if (pathEntry.PropertyInfo != null)
            {
                return CreateItemForNamedProperty(pathEntry);
            }

            return CreateItemForCollectionMember(pathEntry);
        }

        /// <summary>
        ///     Create a new instance of a <see cref="ItemTuple"/> based on the <see cref="NodeSettingsPathEntry"/> provided that
        ///     represents a collection member.
        /// </summary>
        /// <param name="pathEntry"> The path entry provided to base the creation of the item tuple from. </param>
        /// <returns> A new instance of a <see cref="ItemTuple"/>. </returns>
        private ItemTuple CreateItemForCollectionMember(NodeSettingsPathEntry pathEntry)
        {
            // Collection members must be keyed so they can be addressed by Id; anything else in a
            // list is rejected.
            var setting = pathEntry.PropertyValue as KeyedSettingsObject;
            if (setting == null)
            {
                throw new NotSupportedException();
            }

            var modifiedTracker = (ModifiedTracker)setting.SetPropertyBehavior;

            PropertiedItem propertiedItem = null;

            // A member created and deleted in the same session never gets here (see
            // ProcessModifiedObject), so a new member is always emitted as a new item.
            if (modifiedTracker.IsNew)
            {
                propertiedItem = CreateNewItem(setting.GetType());
            }
            else if (modifiedTracker.IsDeleted)
            {
                propertiedItem = new DeleteItem(new Properties());
            }
            else
            {
                propertiedItem = new EditItem(new Properties());
            }

            AddIdentifyingProperties(setting, propertiedItem);
            
            return new ItemTuple(propertiedItem);
        }

        /// <summary>
        ///     Create a new instance of a <see cref="ItemTuple"/> based on the <see cref="NodeSettingsPathEntry"/> provided that
        ///     represents a named property.
        /// </summary>
        /// <param name="pathEntry"> The path entry provided to base the creation of the item tuple from. </param>
        /// <returns> A new instance of a <see cref="ItemTuple"/>. </returns>
        private ItemTuple CreateItemForNamedProperty(NodeSettingsPathEntry pathEntry)
        {
            var target = new TargetItem(pathEntry.PropertyInfo.Name);

            // A settings list only groups its members, so its target has no propertied child;
            // members attach to the target's Children.
            if (NodeSettingsReflectionHelper.IsSettingsList(pathEntry.PropertyInfo.PropertyType))
            {
                return new ItemTuple(target);
            }

            var immediate = false;
            var isImmutable = false;

            var setting = pathEntry.PropertyValue as SettingsObject;

            Type settingType = null;

            // A null or non-settings value leaves immediate false, so the step becomes an edit
            // item under the target.
            if (setting != null)
            {
                settingType = setting.GetType();

                if (_immutableTypes.Contains(settingType))
                {
                    immediate = true;
                    isImmutable = true;
                }
                else
                {
                    immediate = ((ModifiedTracker)setting.SetPropertyBehavior).IsNew;
                }
            }

            PropertiedItem propertiedItem = null;

            if (immediate)
            {
                propertiedItem = CreateNewItem(settingType);
            }
            else
            {
                propertiedItem = new EditItem(new Properties());
            }

            target.Children.Add(propertiedItem);

            // The target is returned as parent so the container receives the target, while lookups
            // and further nesting use the inner item.
            return new ItemTuple(propertiedItem, target, isImmutable);
        }

        private NewItem CreateNewItem(Type type)
        {
            var itemType = GetNewItemType(type);

            // Without a registered alias the new item carries no type name.
            if (itemType == null)
            {
                return new NewItem(new Properties());
            }

            return new NewItem(itemType, new Properties());
        }

        internal Changeset Execute()
        {
            foreach (var modifiedObject in _modifiedObjects) {
                ProcessModifiedObject(modifiedObject);
            }

            return _changeset;
        }

        /// <summary>
        /// The walk climbs base types up to Object, so properties registered on a base class also
        /// identify its subclasses; the first list stored for a type wins if two threads race.
        /// </summary>
        private static List<IdentifyingProperty> GetIdentifyingPropertiesForType(Type type)
        {
            List<IdentifyingProperty> identifyingProperties = null;

            if (_identifyingPropertiesLookup.TryGetValue(type, out identifyingProperties))
            {
                return identifyingProperties;
            }

            identifyingProperties = new List<IdentifyingProperty>();

            // look through inherited types
            for (var currentType = type; currentType != typeof(Object); currentType = currentType.BaseType)
            {
                List<IdentifyingProperty> registeredIdentifyingProperties = null;
                if (_registeredIdentifyingProperties.TryGetValue(currentType, out registeredIdentifyingProperties))
                {
                    identifyingProperties.AddRange(registeredIdentifyingProperties);
                }
            }

            return _identifyingPropertiesLookup.GetOrAdd(type, identifyingProperties);
        }

        private string GetNewItemType(Type type)
        {
            string itemType = null;

            if (!_derivedTypeAliasLookup.TryGetValue(type, out itemType))
            {
                // populate cache with all the type aliases we can find
                foreach (DerivedTypeAliasAttribute derivedTypeAliasAttribute in type.GetCustomAttributes(typeof(DerivedTypeAliasAttribute), true).Cast<DerivedTypeAliasAttribute>())
                {
                    // One type may carry aliases for several derived types; the first alias seen
                    // for each type is kept.
                    if (!_derivedTypeAliasLookup.ContainsKey(derivedTypeAliasAttribute.Type))
                    {
                        _derivedTypeAliasLookup.Add(derivedTypeAliasAttribute.Type, derivedTypeAliasAttribute.Alias);
                    }
                }

                _derivedTypeAliasLookup.TryGetValue(type, out itemType);
            }

            return itemType;
        }

        private static string GetPathAsString(IEnumerable<NodeSettingsPathEntry> entries)
        {
            var stringBuilder = new StringBuilder();

            foreach (var entry in entries)
            {
                if (entry.PropertyInfo != null)
                {
                    // For example, a named property then a member with Id 7 gives "\Name\7".
                    stringBuilder.AppendFormat(@"\{0}", entry.PropertyInfo.Name);
                }
                else if (entry.PropertyValue is KeyedSettingsObject)
                {
                    stringBuilder.AppendFormat(@"\{0}", ((KeyedSettingsObject)entry.PropertyValue).Id);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }

            return stringBuilder.ToString();
        }

        private void ProcessModifiedObject(ModifiedObject modifiedObject)
        {
            // The first path entry is the root settings object, which has no item of its own.
            var entries = modifiedObject.Path.Skip(1).ToArray();

            // A collection member created and deleted in the same session is unknown to the
            // receiver, so nothing is emitted for it or for anything beneath it.
            if (entries.Any(i => i.PropertyInfo == null && (i.PropertyValue as SettingsObject)?.SetPropertyBehavior is ModifiedTracker tracker
                                 && tracker.IsNew && tracker.IsDeleted))
            {
                return;
            }

            var itemContainer = _changeset.Items;

            for (var index = 0; index < entries.Length; index++)
            {
                var immutable = false;

                var keyProperty = GetPathAsString(entries.Take(index + 1));

                Item item = null;
                var entry = entries[index];

                if (!_itemLookup.TryGetValue(keyProperty, out item)) {
                    var itemTuple = CreateItem(entry);
                    _itemLookup.Add(keyProperty, itemTuple.Item);
                    // Each new item is added to the container of the previous step, which is how
                    // the item tree mirrors the settings path.
                    itemContainer.Add(itemTuple.Parent ?? itemTuple.Item);

                    item = itemTuple.Item;

                    // Only set when the item was just created, so an immutable value reached again
                    // through the lookup falls back to changed properties.
                    immutable = itemTuple.Immutable;
                }

                if (item is ParentItem) {
                    itemContainer = ((ParentItem)item).Children;
                } else if (item is TargetItem) {
                    itemContainer = ((TargetItem)item).Children;
                } else {
                    // Items that cannot hold children end the walk; deeper entries of this path
                    // are dropped.
                    break;
                }

                // Properties are written only for the object this path leads to, not for the
                // intermediate steps.
                if (index == entries.Length - 1 && item is PropertiedItem) {
                    var propertied = item as PropertiedItem;
                    if (immutable)
                    {
                        AddAllProperties(entry.PropertyValue, propertied);
                    }
                    else
                    {
                        AddChangedProperties(modifiedObject, propertied);
                    }
                }
            }
        }

        /// <summary>
        ///     Registers an identifying property for a given type.
        /// </summary>
        /// <typeparam name="T">The type you want to register the identifying property for.</typeparam>
        /// <param name="propertyGetterExpression">The expression the identify the property to register.</param>
        private static void RegisterIdentifyingProperty<T>(Expression<Func<T, object>> propertyGetterExpression)
        {
            List<IdentifyingProperty> registeredIdentifyingProperties;
            var type = typeof(T);
            if (!_registeredIdentifyingProperties.TryGetValue(type, out registeredIdentifyingProperties))
            {
                registeredIdentifyingProperties = new List<IdentifyingProperty>();
                _registeredIdentifyingProperties.Add(type, registeredIdentifyingProperties);
            }

            registeredIdentifyingProperties.Add(IdentifyingProperty.Create(propertyGetterExpression));
        }

        /// <summary>
        ///     Registers all the identifying properties
        /// </summary>
        private static void RegisterIdentifyingProperties()
        {
            RegisterIdentifyingProperty<CustomerAttributeValue>(i => i.Value);
            RegisterIdentifyingProperty<DestinationPostalCode>(i => i.PostalCode);
            RegisterIdentifyingProperty<GiftCardFilterLocation>(i => i.LocationId);
            RegisterIdentifyingProperty<LoyaltyPlanBonusEventLocation>(i => i.LocationId);
        }

        /// <summary>
        ///     Sets up the NodeSettings object for changeset generation.
        /// </summary>
        /// <param name="nodeSettings"></param>
        /// <param name="captureAllPropertySets"></param>
        public static void TrackSettings(NodeSettings nodeSettings, bool captureAllPropertySets = false)
        {
            ChangesetGeneratorUtilities.SetModifiedTrackers(nodeSettings, captureAllPropertySets);
        }

        /// <summary>
        ///     Sets up the NodeSettings object for changeset generation.
        /// </summary>
        /// <param name="settingsObject"> The base settings object to visit the properties and set a <see cref="ModifiedTracker"/> to. </param>
        /// <param name="captureAllPropertySets"> A value representing if all property changes should be registered as a modification to one or not. </param>
        public static void TrackSettings(SettingsObject settingsObject, bool captureAllPropertySets = false)
        {
            ChangesetGeneratorUtilities.SetModifiedTrackers(settingsObject, captureAllPropertySets);
        }

        /// <summary>
        ///     A class that will represent a identifying property that will identify the type of object it is being applied to.
        ///     When the expression is provided, a function is generated based on the generic type provided. This type can be chosen
        ///     and can either be a concrete type or a generic one as seen in the case of <see cref="CustomerAttributeValue"/>,
        ///     as this case acts differently depending on the type of attribute value it represents.
        /// </summary>
        private class IdentifyingProperty
        {
            private readonly Func<Object, Object> _getterFunc;
            private readonly Type _ownerType;
            private readonly String _name;

            public String Name
            {
                get { return _name; }
            }

            /// <summary>
            ///     Constructor    
            /// </summary>
            /// <param name="name">Name of the property.</param>
            /// <param name="ownerType">Type that the property is part of.</param>
            /// <param name="getterFunc">Getter function generated by the expression provided and compiled.</param>
            private IdentifyingProperty(String name, Type ownerType, Func<Object, Object> getterFunc)
            {
                _name = name;
                _ownerType = ownerType;
                _getterFunc = getterFunc;
            }

            /// <summary>
            ///     Create a new instance of the identifying property class.
            /// </summary>
            /// <typeparam name="T">The type you are registering an identifying property for. </typeparam>
            /// <param name="propertyGetterExpression"> The expression that defines the property you want to identify by. </param>
            /// <returns></returns>
            public static IdentifyingProperty Create<T>(Expression<Func<T, Object>> propertyGetterExpression)
            {
                var name = ExpressionHelper.GetName(propertyGetterExpression);
                var compiledFunc = propertyGetterExpression.Compile();
                // The cast throws if the getter is called with an object that is not a T.
                Func<Object, Object> f = i => compiledFunc((T)i);

                return new IdentifyingProperty(name, typeof(T), f);
            }

            /// <summary>
            ///     Gets the value of an instance of the provided object.
            /// </summary>
            /// <param name="instance"> The object to get the property from. </param>
            /// <returns></returns>
            public Object GetValue(Object instance)
            {
                Guard.ArgumentNotNull(instance, "instance");

                return _getterFunc(instance);
            }
        }

        /// <summary>
        ///     A simple Tuple class that holds at two items: <para>Item</para> and <para>Parent</para>.
        ///     A convenience class that makes the <see cref="ItemTuple.Item"/> the default return value.
        ///     This way this class could be used in place of an item.
        /// </summary>
        private class ItemTuple
        {
            private readonly bool _immutable;
            private readonly Item _item;
            private readonly Item _parent;

            public Item Item
            {
                get { return _item; }
            }

            public bool Immutable{
                get { return _immutable; }
            } 

            public Item Parent
            {
                get { return _parent; }
            }

            public ItemTuple(Item item, Item parent = null, bool immutable = false)
            {
                _item = item;
                _parent = parent;
                _immutable = immutable;
            }
        }
    }
}
