/*
 * Extends BindableBase so that a change notice for one property also raises notices for every
 * property whose PropertySourceAttribute names it, and for their dependents in turn. The map from
 * source to dependents is built once per runtime type by reflection. It is then shared by all
 * instances of that type through a concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pos.Common.Mvvm.Attributes;

namespace Pos.Common.Mvvm.Base
{
    /// <summary>
    /// BindableBase whose computed properties, marked with <see cref="PropertySourceAttribute"/>,
    /// raise PropertyChanged whenever one of the properties they are computed from changes.
    /// </summary>
    public abstract class ComputedBindableBase : BindableBase
    {
        /// <summary>
        /// Keyed by runtime type, so each subclass gets its own map, which includes attributed
        /// properties it inherits.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, string[]>> DependentsByType =
            new ConcurrentDictionary<Type, Dictionary<string, string[]>>();

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName, new HashSet<string>());
        }

        private void OnPropertyChanged(string propertyName, HashSet<string> raised)
        {
            // One set is shared across a whole cascade, which stops repeats and cycles: if A feeds
            // B and B feeds A, each is raised once. A null name is stored as an empty string.
            if (!raised.Add(propertyName ?? string.Empty))
            {
                return;
            }

            base.OnPropertyChanged(propertyName);

            string[] dependents;
            // A null property name raises only the base notice and no dependents.
            if (propertyName != null && DependentsByType.GetOrAdd(GetType(), FindDependents).TryGetValue(propertyName, out dependents))
            {
                foreach (var dependent in dependents)
                {
                    OnPropertyChanged(dependent, raised);
                }
            }
        }

        private static Dictionary<string, string[]> FindDependents(Type type)
        {
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SelectMany(p => p.GetCustomAttributes<PropertySourceAttribute>(true)
                    .SelectMany(a => a.SourceNames)
                    .Select(source => new { Source = source, Dependent = p.Name }))
                .GroupBy(x => x.Source)
                .ToDictionary(g => g.Key, g => g.Select(x => x.Dependent).Distinct().ToArray());
        }
    }
}
