/*
 * Merges a source NodeSettings graph into the target graph held by the task, changing the target
 * in place through reflection. The public ApplyChanges stores the optional callback and starts a
 * recursive walk. For each property of the source's runtime type, the walk picks a handler by the
 * property's kind: plain values are copied, arrays are compared and replaced, and nested objects
 * are recursed into. Keyed lists are merged item by item on Id. Existing target objects are kept
 * when their runtime type matches the source's; otherwise new ones are created. New settings
 * objects are passed to the callback. Property lists and closed generic methods are cached per
 * task instance.
 */
namespace Pos.Settings.Utilities
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Linq;
   using System.Reflection;

   public class ApplyNodeSettingsChangesTask
   {
      /// <summary>
      /// Replaced on every public ApplyChanges call. CreateSettingsObject reads it for each
      /// settings object it creates during that pass.
      /// </summary>
      private Action<SettingsObject> _onSettingsObjectCreated;

      /// <summary>
      /// Resolved once from the private AreSequencesEqual. AreArraysEqual closes it over each
      /// element type it meets at runtime.
      /// </summary>
      private static readonly MethodInfo _openSequenceEqualMethod = typeof(ApplyNodeSettingsChangesTask)
         .GetMethod(nameof(AreSequencesEqual), BindingFlags.NonPublic | BindingFlags.Static)
         .GetGenericMethodDefinition();

      /// <summary>
      /// Fixed at construction, so every ApplyChanges call merges into this same graph.
      /// </summary>
      private readonly NodeSettings _targetNodeSettings;

      public ApplyNodeSettingsChangesTask(NodeSettings targetNodeSettings)
      {
         if (targetNodeSettings == null)
         {
            throw new ArgumentNullException(nameof(targetNodeSettings));
         }

         _targetNodeSettings = targetNodeSettings;
      }

      public void ApplyChanges(NodeSettings sourceNodeSettings, Action<SettingsObject> onSettingsObjectCreated = null)
      {
         if (sourceNodeSettings == null)
         {
            throw new ArgumentNullException(nameof(sourceNodeSettings));
         }

         _onSettingsObjectCreated = onSettingsObjectCreated;
         ApplyChanges(sourceNodeSettings, _targetNodeSettings);
      }

      /// <summary>
      /// The property list comes from the source's runtime type and is also used to read and write
      /// the target. ProcessObjectProperty replaces a nested target of another type before
      /// recursing, which keeps both sides on the same type. The order of the checks decides the
      /// handling: enums and structs take the value-type branch, and a type that qualifies as a
      /// settings list is merged by Id even if it is also an array or settings object. Anything
      /// left over is treated as a plain object.
      /// </summary>
      private void ApplyChanges(object source, object target)
      {
         Type type = source.GetType();
         PropertyInfo[] properties = GetOrCreatePropertyList(type);

         foreach (PropertyInfo property in properties)
         {
            if (property.PropertyType.IsPrimitive || property.PropertyType == typeof(String))
            {
               ProcessPrimitiveTypeProperty(source, target, property);
            }
            else if (property.PropertyType.IsValueType)
            {
               ProcessValueTypeProperty(source, target, property);
            }
            else if (NodeSettingsReflectionHelper.IsSettingsList(property.PropertyType))
            {
               ProcessSettingsListProperty(source, target, property);
            }
            else if (NodeSettingsReflectionHelper.IsSettingsObject(property.PropertyType))
            {
               ProcessSettingsObjectProperty(source, target, property);
            }
            else if (property.PropertyType.IsArray)
            {
               ProcessArrayProperty(source, target, property);
            }
            else
            {
               ProcessObjectProperty(source, target, property);
            }
         }
      }

      /// <summary>
      /// Filled lazily, one closed AreSequencesEqual per array element type.
      /// </summary>
      private readonly Dictionary<Type, MethodInfo> _closedSequenceEqualMethods = new Dictionary<Type, MethodInfo>();

      /// <summary>
      /// Compares lengths first, then elements with the element type's default equality. For
      /// example, int arrays {1,2,3} and {1,2,4} have equal length but SequenceEqual returns false,
      /// so the arrays count as different.
      /// </summary>
      private bool AreArraysEqual(Array first, Array second, Type elementType)
      {
         if (first.Length != second.Length)
         {
            return false;
         }

         MethodInfo genericMethodInfo;

         if (!_closedSequenceEqualMethods.TryGetValue(elementType, out genericMethodInfo))
         {
            genericMethodInfo = _openSequenceEqualMethod.MakeGenericMethod(elementType);
            _closedSequenceEqualMethods.Add(elementType, genericMethodInfo);
         }

         // Reflection is needed because the element type is only known at runtime. A T[]
         // implements IEnumerable<T>, so the arrays can be passed directly.
         return (bool)genericMethodInfo.Invoke(null, new object[] { first, second });
      }

      private static bool AreSequencesEqual<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second)
      {
         return Enumerable.SequenceEqual<TSource>(first, second);
      }

      /// <summary>
      /// Builds the instance through the runtime type's parameterless constructor. The callback
      /// runs before any property has been copied into it, so the callback sees a fresh, empty
      /// object.
      /// </summary>
      private T CreateSettingsObject<T>(Type type)
         where T : SettingsObject
      {
         T value = (T)Activator.CreateInstance(type);

         Action<SettingsObject> onSettingsObjectCreated = _onSettingsObjectCreated;
         if (onSettingsObjectCreated != null)
         {
            onSettingsObjectCreated(value);
         }

         return value;
      }

      /// <summary>
      /// Per-instance cache of filtered property lists, keyed by runtime type.
      /// </summary>
      private readonly Dictionary<Type, PropertyInfo[]> _typeProperties = new Dictionary<Type, PropertyInfo[]>();

      private PropertyInfo[] GetOrCreatePropertyList(Type type)
      {
         PropertyInfo[] properties;

         if (!_typeProperties.TryGetValue(type, out properties))
         {
            properties = GetProperties(type);
            _typeProperties[type] = properties;
         }

         return properties;
      }

      private static PropertyInfo[] GetProperties(Type type)
      {
         PropertyInfo[] properties = type.GetProperties
            (
               BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy
            );

         if (NodeSettingsReflectionHelper.IsSettingsObject(type))
         {
            // SetPropertyBehavior is removed from settings objects, so it is neither copied nor
            // recursed into.
            properties = properties.Where((i) => i.Name != nameof(SettingsObject.SetPropertyBehavior)).ToArray();
         }

         return properties;
      }

      private void ProcessArrayProperty(object source, object target, PropertyInfo property)
      {
         object sourceArray = property.GetValue(source, null);
         object targetArray = property.GetValue(target, null);

         if (sourceArray == null && targetArray == null)
         {
            return;
         }
         else if (sourceArray == null && targetArray != null)
         {
            // A null source array clears the target.
            property.SetValue(target, null, null);
            return;
         }

         Array sourceArray2 = (Array)sourceArray;

         bool arraysAreDifferent = false;

         if (targetArray == null)
         {
            arraysAreDifferent = true;
         }
         else if (sourceArray2.Length != ((Array)targetArray).Length)
         {
            arraysAreDifferent = true;
         }
         else
         {
            Array targetArray2 = (Array)targetArray;
            arraysAreDifferent = !AreArraysEqual(sourceArray2, targetArray2, property.PropertyType.GetElementType());
         }

         if (arraysAreDifferent)
         {
            // A new array is built so the target never shares the source's array instance.
            // Array.Copy is shallow, so reference elements stay shared.
            Array copy = Array.CreateInstance(property.PropertyType.GetElementType(), sourceArray2.Length);
            Array.Copy(sourceArray2, copy, sourceArray2.Length);
            property.SetValue(target, copy, null);
         }
      }

      private void ProcessObjectProperty(object source, object target, PropertyInfo property)
      {
         ProcessObjectProperty
            (
               source, target,
               property, (i) => Activator.CreateInstance(i)
            );
      }

      /// <summary>
      /// The factory decides how a missing or mismatched target object is built, so the
      /// settings-object path can route creation through the callback.
      /// </summary>
      private void ProcessObjectProperty(object source, object target, PropertyInfo property, Func<Type, object> factory)
      {
         object sourceProperty = property.GetValue(source, null);
         object targetProperty = property.GetValue(target, null);

         if (sourceProperty == null && targetProperty == null)
         {
            return;
         }
         else if (sourceProperty == null && targetProperty != null)
         {
            // A property declared exactly as Options keeps its target value when the source is
            // null.
            if (property.PropertyType == typeof(Options))
            {
               return;
            }
            property.SetValue(target, null, null);
            return;
         }
         else if (sourceProperty != null && targetProperty == null || sourceProperty.GetType() != targetProperty.GetType())
         {
            targetProperty = factory(sourceProperty.GetType());
            property.SetValue(target, targetProperty, null);
         }

         // Recursion updates the existing target object in place whenever its type already
         // matched.
         ApplyChanges(sourceProperty, targetProperty);
      }

      /// <summary>
      /// Read-only properties are skipped. Otherwise the value is written even when it is already
      /// equal, so setters run on every pass.
      /// </summary>
      private void ProcessPrimitiveTypeProperty(object source, object target, PropertyInfo property)
      {
         if (!property.CanWrite)
         {
            return;
         }

         object value = property.GetValue(source, null);
         property.SetValue(target, value, null);
      }

      /// <summary>
      /// Unlike arrays and objects, a null source list leaves the target list unchanged.
      /// </summary>
      private void ProcessSettingsListProperty(object source, object target, PropertyInfo property)
      {
         IList sourceList = property.GetValue(source, null) as IList;
         IList targetList = property.GetValue(target, null) as IList;

         if (sourceList == null && targetList == null)
         {
            return;
         }
         else if (sourceList == null && targetList != null)
         {
            return;
         }
         else if (sourceList != null && targetList == null)
         {
            // The new list is created from the property's declared type, not from the source
            // list's runtime type.
            targetList = (IList)Activator.CreateInstance(property.PropertyType);
            property.SetValue(target, targetList, null);
         }

         if (sourceList.Count == 0 && targetList.Count == 0)
         {
            return;
         }

         ProcessSettingsLists(sourceList, targetList);
      }

      /// <summary>
      /// Merges by Id without ever removing items. With target Ids {1,2} and source Ids {2,3
      /// deleted,4}: 2 is updated, 3 is skipped, 4 is created and appended, and 1 is left
      /// untouched.
      /// </summary>
      private void ProcessSettingsLists(IList sourceList, IList targetList)
      {
         // ToDictionary throws on duplicate target Ids. The map is not updated as items are added,
         // so two source items with the same new Id each add their own target item.
         Dictionary<int, KeyedSettingsObject> targetCollectionMap = targetList
            .Cast<KeyedSettingsObject>()
            .ToDictionary((i) => i.Id);

         foreach (KeyedSettingsObject sourceItem in sourceList.Cast<KeyedSettingsObject>())
         {
            KeyedSettingsObject targetItem = null;

            if (!targetCollectionMap.TryGetValue(sourceItem.Id, out targetItem))
            {
               if (sourceItem.IsDeleted)
               {
                  continue;
               }

               targetItem = CreateSettingsObject<KeyedSettingsObject>(sourceItem.GetType());
               targetList.Add(targetItem);
            }

            // A matched target item is updated even when the source item is marked deleted.
            ApplyChanges(sourceItem, targetItem);
         }
      }

      private void ProcessSettingsObjectProperty(object source, object target, PropertyInfo property)
      {
         // Creation goes through CreateSettingsObject, so the callback also fires for nested
         // settings objects.
         ProcessObjectProperty(source, target, property, (i) => CreateSettingsObject<SettingsObject>(i));
      }

      /// <summary>
      /// Handles enums and other structs in the same way as primitives: skipped when read-only,
      /// otherwise copied as a boxed value.
      /// </summary>
      private void ProcessValueTypeProperty(object source, object target, PropertyInfo property)
      {
         if (!property.CanWrite)
         {
            return;
         }

         object value = property.GetValue(source, null);
         property.SetValue(target, value, null);
      }
   }
}
