/*
 * Walks a settings object graph depth-first through reflection and keeps a stack of path entries
 * from the root to the current object. Each visited object and each non-null enumerable property
 * value is passed to a callback with that path. The callback may continue, skip the object's
 * descendants, or abort the entire walk. Abort is recorded in a shared flag, which the public
 * entry points reset afterwards. Per-type property lists are cached for the visitor's lifetime.
 * GetPathToTarget uses the walk to find an object by reference.
 */
namespace Pos.Settings.Utilities
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Linq;
   using System.Reflection;

   public class NodeSettingsVisitor
   {
      /// <summary>
      /// Shared across the recursion, so an abort deep in the graph unwinds every level.
      /// </summary>
      private bool _abortVisit;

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

         return properties;
      }

      /// <summary>
      /// Matches by reference, not Equals. Returns the path from the root down to the target's own
      /// entry, or null if the target is never reached.
      /// </summary>
      public IEnumerable<NodeSettingsPathEntry> GetPathToTarget(object target, NodeSettings nodeSettings)
      {
         if (target == null)
         {
            throw new ArgumentNullException(nameof(target));
         }

         if (nodeSettings == null)
         {
            throw new ArgumentNullException(nameof(nodeSettings));
         }

         NodeSettingsPathEntry[] pathToTargetResult = null;

         try
         {
            VisitSettings(nodeSettings, (i, path) =>
            {
               if (i == target)
               {
                  // The path is a lazy Reverse of the stack, so it is copied here before the stack
                  // changes.
                  pathToTargetResult = path.ToArray();
                  return VisitResult.AbortVisit;
               }

               return VisitResult.None;
            });
         }
         finally
         {
            _abortVisit = false;
         }

         return pathToTargetResult;
      }

      public void VisitObject(SettingsObject settingsObject, Action<object> visitAction)
      {
         if (settingsObject == null)
         {
            throw new ArgumentNullException(nameof(settingsObject));
         }

         if (visitAction == null)
         {
            throw new ArgumentNullException(nameof(visitAction));
         }

         // The wrapper always returns None, so this walk covers the whole graph under the object.
         VisitObjectInternal(settingsObject, null, (i, j) =>
         {
            visitAction(i);
            return VisitResult.None;
         });
      }

      /// <summary>
      /// Top of the stack is the current object; LINQ Reverse gives callers root-first order.
      /// </summary>
      private readonly Stack<NodeSettingsPathEntry> _path = new Stack<NodeSettingsPathEntry>();

      private void VisitObjectInternal
         (
            object host,
            PropertyInfo hostPropertyInfo,
            VisitObjectDelegate visitObject
         )
      {
         try
         {
            _path.Push(NodeSettingsPathEntry.Create(host, hostPropertyInfo));

            // The path passed in is deferred. A callback that keeps it and enumerates it later
            // sees the stack as it stands at that later time.
            switch (visitObject(host, _path.Reverse()))
            {
               case VisitResult.AbortVisit:
                  _abortVisit = true;
                  // Setting the flag makes each enclosing level stop at its next check; the
                  // finally still pops this entry.
                  return;

               case VisitResult.SkipDescendants:
                  return;
            }

            if (_abortVisit)
            {
               return;
            }

            Type type = host.GetType();
            PropertyInfo[] properties = GetOrCreatePropertyList(type);

            foreach (PropertyInfo propertyInfo in properties)
            {
               if (_abortVisit)
               {
                  return;
               }

               // Primitives and strings are never visited. This also keeps strings out of the
               // IEnumerable branch.
               Boolean isPrimitiveOrString = propertyInfo.PropertyType.IsPrimitive || propertyInfo.PropertyType == typeof(string);

               if (isPrimitiveOrString)
               {
                  continue;
               }
               
               object underlyingValue = propertyInfo.GetValue(host, null);

               if (underlyingValue != null)
               {
                  if (underlyingValue is IEnumerable)
                  {
                     try
                     {
                        _path.Push(NodeSettingsPathEntry.Create(underlyingValue, propertyInfo));

                        IEnumerable enumerable = (IEnumerable)underlyingValue;

                        // The callback's result for the collection itself is ignored, so skip or
                        // abort have no effect here. Elements are then visited with a null
                        // property.
                        visitObject(enumerable, _path.Reverse());

                        foreach (object value in enumerable)
                        {
                           VisitObjectInternal(value, null, visitObject);

                           if (_abortVisit)
                           {
                              break;
                           }
                        }
                     }
                     finally
                     {
                        _path.Pop();
                     }
                  }
                  else if (propertyInfo.PropertyType.IsClass)
                  {
                     // No set of visited objects is kept, so an object reachable along two paths
                     // is visited twice.
                     VisitObjectInternal(underlyingValue, propertyInfo, visitObject);
                  }
               }
            }
         }
         finally
         {
            _path.Pop();
         }
      }

      /// <summary>
      /// Wraps the action in the path-taking overload, which in turn wraps it in a delegate that
      /// always continues.
      /// </summary>
      public void VisitSettings
         (
            NodeSettings nodeSettings,
            Action<object> visitAction
         )
      {
         VisitSettings(nodeSettings, (i, j) =>
         {
            visitAction(i);
         });
      }

      public void VisitSettings
         (
            NodeSettings nodeSettings,
            Action<object, IEnumerable<NodeSettingsPathEntry>> visitAction
         )
      {
         if (nodeSettings == null)
         {
            throw new ArgumentNullException(nameof(nodeSettings));
         }

         if (visitAction == null)
         {
            throw new ArgumentNullException(nameof(visitAction));
         }

         VisitSettings(nodeSettings, (i, j) =>
         {
            visitAction(i, j);
            return VisitResult.None;
         });
      }

      public void VisitSettings
         (
            NodeSettings nodeSettings,
            VisitObjectDelegate onVisit
         )
      {
         if (nodeSettings == null)
         {
            throw new ArgumentNullException(nameof(nodeSettings));
         }

         if (onVisit == null)
         {
            throw new ArgumentNullException(nameof(onVisit));
         }

         try
         {
            VisitObjectInternal(nodeSettings, null, onVisit);
         }
         finally
         {
            // Reset here so a later walk on the same visitor does not start out already aborted.
            _abortVisit = false;
         }
      }
   }
}
