/*
 * A Newtonsoft.Json contract resolver that wraps the value provider of each string member carrying
 * attribute T. Serialization then writes a masked copy while the object itself stays unchanged.
 * Marked members of other types keep their normal value.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Syrator.Credit.Core.Attributes;

namespace Syrator.Credit.Core.Serializers.Newtonsoft
{
    /// <summary>
    /// Serializes with the values of members marked with <typeparamref name="T"/> masked, so a
    /// logged request shows no card data.
    /// </summary>
    public class MaskResolver<T> : DefaultContractResolver where T : MaskAttribute
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var mask = member.GetCustomAttribute<T>(true);
            // The attribute is looked up with inherit true, and only string-typed properties get
            // the masking provider.
            if (mask != null && property.PropertyType == typeof(string))
            {
                property.ValueProvider = new MaskValueProvider(property.ValueProvider, mask.ShowLastFour);
            }

            return property;
        }

        private class MaskValueProvider : IValueProvider
        {
            private readonly IValueProvider _inner;
            private readonly bool _showLastFour;

            public MaskValueProvider(IValueProvider inner, bool showLastFour)
            {
                _inner = inner;
                _showLastFour = showLastFour;
            }

            public object GetValue(object target)
            {
                var value = (string)_inner.GetValue(target);
                if (string.IsNullOrEmpty(value))
                    return value;

                // With ShowLastFour the value goes through CardHelper.MaskNumber. Otherwise every
                // character becomes an asterisk, so "1234" is written as "****". Null and empty
                // values pass through unchanged.
                return _showLastFour ? CardHelper.MaskNumber(value) : new string('*', value.Length);
            }

            /// <summary>
            /// Setting is delegated unmasked, so deserialization stores the value as given.
            /// </summary>
            public void SetValue(object target, object value) => _inner.SetValue(target, value);
        }
    }
}
