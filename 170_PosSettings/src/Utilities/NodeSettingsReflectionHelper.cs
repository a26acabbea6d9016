/*
 * Describes the top-level properties of NodeSettings through a reflection table built once on
 * first use. Each public instance property is recorded by a key type. For a settings list the key
 * is its first generic argument; otherwise it is the property type. A second table maps the
 * lowercased property name to the same record. Callers look properties up by name, list them all,
 * list the element types of the top-level collections, or classify a type as settings list or
 * settings object.
 */
namespace Pos.Settings.Utilities
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Linq;
   using System.Reflection;

   public static class NodeSettingsReflectionHelper
   {
      private class NodeSettingsTypeInfo
      {
         public Boolean IsCollection { get; private set; }
         public PropertyInfo PropertyInfo { get; private set; }
         public Type Type { get; private set; }

         public NodeSettingsTypeInfo(Type type, PropertyInfo propertyInfo, Boolean isCollection)
         {
            this.Type = type;
            this.PropertyInfo = propertyInfo;
            this.IsCollection = isCollection;
         }
      }

      /// <summary>
      /// KeyedCollection throws on a duplicate key. Two NodeSettings properties with the same key
      /// type therefore fail when the table is first built.
      /// </summary>
      private class NodeSettingsTypeInfoCollection : KeyedCollection<Type, NodeSettingsTypeInfo>
      {
         protected override Type GetKeyForItem(NodeSettingsTypeInfo item)
         {
            return item.Type;
         }
      }

      /// <summary>
      /// Built on first access to AllTypes, not when the class loads.
      /// </summary>
      private static readonly Lazy<NodeSettingsTypeInfoCollection> _allTypes = new Lazy<NodeSettingsTypeInfoCollection>(GetNodeSettingsTypes);

      private static NodeSettingsTypeInfoCollection AllTypes
      {
         get { return _allTypes.Value; }
      }

      private static readonly Lazy<Dictionary<String, NodeSettingsTypeInfo>> _lookupByName =
         new Lazy<Dictionary<String, NodeSettingsTypeInfo>>(GetLookupByName);

      private static Dictionary<String, NodeSettingsTypeInfo> LookupByName
      {
         get { return _lookupByName.Value; }
      }

      private static Dictionary<String, NodeSettingsTypeInfo> GetLookupByName()
      {
         // Keys are lowercased property names. Two names differing only in case would make
         // ToDictionary throw.
         Dictionary<String, NodeSettingsTypeInfo> settingsTypesByName = AllTypes.ToDictionary((i) => i.PropertyInfo.Name.ToLower());
         return settingsTypesByName;
      }

      private static NodeSettingsTypeInfoCollection GetNodeSettingsTypes()
      {
         PropertyInfo[] properties = typeof(NodeSettings)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance);

         NodeSettingsTypeInfoCollection collection = new NodeSettingsTypeInfoCollection();

         foreach (PropertyInfo property in properties)
         {
            if (IsSettingsList(property.PropertyType))
            {
               // The key is the list's first generic argument, so a List<T> property is registered
               // under T.
               NodeSettingsTypeInfo info = new NodeSettingsTypeInfo(property.PropertyType.GetGenericArguments()[0], property, true);
               collection.Add(info);
            }
            else
            {
               NodeSettingsTypeInfo info = new NodeSettingsTypeInfo(property.PropertyType, property, false);
               collection.Add(info);
            }
         }

         return collection;
      }

      /// <summary>
      /// Lookup is case-insensitive through ToLower. An unknown name returns null rather than
      /// throwing.
      /// </summary>
      public static PropertyInfo GetPropertyInfo(String propertyName)
      {
         if (propertyName == null)
         {
            throw new ArgumentNullException(nameof(propertyName));
         }

         NodeSettingsTypeInfo info;
         LookupByName.TryGetValue(propertyName.ToLower(), out info);
         return (info == null) ? null : info.PropertyInfo;
      }

      public static PropertyInfo[] GetPropertyInfos()
      {
         return AllTypes.Select((i) => i.PropertyInfo).ToArray();
      }

      public static Type[] GetTopLevelCollectionElementTypes()
      {
         return AllTypes.Where((i) => i.IsCollection).Select((i) => i.Type).ToArray();
      }

      /// <summary>
      /// Requires both the non-generic IList and IEnumerable&lt;KeyedSettingsObject&gt;. By
      /// covariance, a List&lt;T&gt; where T derives from KeyedSettingsObject qualifies, while a
      /// bare IEnumerable of such items does not.
      /// </summary>
      public static Boolean IsSettingsList(Type type)
      {
         Boolean keyedCollection = typeof(IEnumerable<KeyedSettingsObject>).IsAssignableFrom(type);
         Boolean list = typeof(IList).IsAssignableFrom(type);

         return (keyedCollection && list);
      }

      public static Boolean IsSettingsObject(Type type)
      {
         return typeof(SettingsObject).IsAssignableFrom(type);
      }
   }
}
