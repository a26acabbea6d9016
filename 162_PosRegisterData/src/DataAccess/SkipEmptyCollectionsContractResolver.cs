/*
 * Supplies a Json.NET contract resolver that leaves empty collection properties out of the
 * serialized output when a property's default-value handling includes Ignore.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;

namespace Pos.Register.Data.DataAccess
{
    public class SkipEmptyCollectionsContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            if (member == null)
            {
                throw new ArgumentNullException(nameof(member));
            }

            var property = base.CreateProperty(member, memberSerialization);

            // The property is returned unchanged when Ignore is not in its handling (an unset
            // value counts as Ignore), when it is a string, which is enumerable, or when it is not
            // enumerable.
            if ((DefaultValueHandling.Ignore & property.DefaultValueHandling.GetValueOrDefault(DefaultValueHandling.Ignore)) != DefaultValueHandling.Ignore
                || typeof(string).IsAssignableFrom(property.PropertyType)
                || !typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
            {
                return property;
            }

            // Values that are not an ICollection, null included, are still written. Only a
            // collection with a count of zero is skipped.
            var newShouldSerialize = new Predicate<object>(obj => !(property.ValueProvider.GetValue(obj) is ICollection col) || col.Count > 0);
            var oldShouldSerialize = property.ShouldSerialize;

            // Any existing ShouldSerialize is kept and must also pass.
            property.ShouldSerialize = oldShouldSerialize != null
                ? obj => oldShouldSerialize(obj) && newShouldSerialize(obj)
                : newShouldSerialize;

            return property;
        }
    }
}
