/*
 * Removes settings objects flagged as deleted, and optionally all layout data, from location
 * settings. The constructor uses reflection on LocationSettings to find public dictionary
 * properties whose type, or a base type, is generic with an int key and a
 * SettingsObjectBase-derived value other than ModifierCode. The scrub methods then read those
 * properties from the given settings. ScrubSettings is the entry point: it may first empty panels
 * and screens, then removes deleted entries from every found collection or only from panels and
 * screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pos.Settings
{
    public class LocationSettingsScrubber : ILocationSettingsScrubber
    {
        /// <summary>
        /// Lazy builds one shared instance on first access to Instance; the public constructor
        /// still allows separate instances.
        /// </summary>
        private static readonly Lazy<ILocationSettingsScrubber> _instance = new Lazy<ILocationSettingsScrubber>(() => new LocationSettingsScrubber());

        /// <summary>
        /// Filled once per instance, so the reflection scan is not repeated for each scrub.
        /// </summary>
        private readonly List<PropertyInfo> _settingsObjectCollectionProperties;

        public static ILocationSettingsScrubber Instance => _instance.Value;

        public LocationSettingsScrubber()
        {
            _settingsObjectCollectionProperties = GetSettingsCollectionPropertyList();
        }

        /// <summary>
        /// Only a Panels collection has children handled here; any other collection, including
        /// null, is ignored.
        /// </summary>
        private void ClearDeletedChildSettings(ICollection collection)
        {
            if (collection is Panels panels)
            {
                foreach (Pos.Panel panel in panels.Values)
                {
                    ClearDeletedObjects(panel.Controls);
                }
            }
        }

        private void ClearDeletedObjects(IDictionary collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return;
            }

            // Deleted items are copied into an array first, because removing keys while
            // enumerating Values would break the enumeration. Cast throws if a value is not a
            // SettingsObjectBase.
            var deletedObjects = collection.Values
                                           .Cast<SettingsObjectBase>()
                                           .Where(i => i.IsDeleted)
                                           .ToArray();

            if (deletedObjects.Length == 0)
            {
                return;
            }
            foreach (var obj in deletedObjects)
            {
                // Removal is by the object's Id, so an entry stays unless its dictionary key
                // equals its Id.
                collection.Remove(obj.Id);
            }
        }

        public void ClearDeletedSettings(ILocationSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            foreach (var property in _settingsObjectCollectionProperties)
            {
                // The property comes from LocationSettings, so settings must be that concrete type
                // for GetValue to succeed.
                var collection = (IDictionary)property.GetValue(settings, null);
                ClearDeletedChildSettings(collection);
                // Children are scrubbed first, so a panel's deleted controls are removed even when
                // the panel itself is kept.
                ClearDeletedObjects(collection);
            }
        }

        public void ClearDeletedLayoutSettings(ILocationSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            foreach (var property in _settingsObjectCollectionProperties)
            {
                var collection = (IDictionary)property.GetValue(settings, null);
                // Only clearing screens, and panels.
                if (!(collection is Panels) && !(collection is Screens))
                {
                    continue;
                }

                ClearDeletedChildSettings(collection);
                ClearDeletedObjects(collection);
            }
        }

        public void ClearLayoutSettings(ILocationSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Empties both collections whatever their entries' deletion flags.
            settings.Panels.Clear();
            settings.Screens.Clear();
        }

        private List<PropertyInfo> GetSettingsCollectionPropertyList()
        {
            var list = new List<PropertyInfo>();
            var properties = typeof(LocationSettings).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var property in properties)
            {
                if (typeof(IDictionary).IsAssignableFrom(property.PropertyType))
                {
                    // Set the current type as the lowest part of the type hierarchy to check
                    Type currentType = property.PropertyType;
                    // Walks from the declared type up through its base types, so a class deriving
                    // from a generic dictionary is matched through its base.
                    while (currentType != typeof(object))
                    {
                        if (currentType.IsGenericType)
                        {
                            var genericArgs = currentType.GetGenericArguments();
                            // For example, a property typed as a class deriving from
                            // Dictionary<int, Panel> matches at that base, while one with
                            // ModifierCode values is skipped.
                            if (genericArgs.Length == 2
                                && genericArgs[0] == typeof(int)
                                && typeof(SettingsObjectBase).IsAssignableFrom(genericArgs[1])
                                && genericArgs[1] != typeof(ModifierCode))
                            {
                                list.Add(property);
                                // Stops the walk at the first match so each property is added
                                // once.
                                break;
                            }
                        }

                        currentType = currentType.BaseType;
                    }
                }
            }

            return list;
        }

        public void ScrubSettings(ILocationSettings settings, DeletedSettingsScrubbingOption deletedSettingsScrubbingOption, bool clearLayoutSettings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (clearLayoutSettings)
            {
                ClearLayoutSettings(settings);
            }

            // Any other option leaves deleted entries in place; with clearLayoutSettings true,
            // LayoutOnly finds panels and screens already empty.
            switch (deletedSettingsScrubbingOption)
            {
                case DeletedSettingsScrubbingOption.All:
                    {
                        ClearDeletedSettings(settings);
                        break;
                    }
                case DeletedSettingsScrubbingOption.LayoutOnly:
                    {
                        ClearDeletedLayoutSettings(settings);
                        break;
                    }

            }
        }
    }
}
