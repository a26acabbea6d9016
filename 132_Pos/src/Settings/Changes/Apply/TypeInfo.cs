/*
 * Maps property names to their wrapped PropertyInfo and carries a separate set of key names.
 * GetPropertyInfo returns null for an unknown name instead of throwing.
 */
using System.Collections.Generic;

namespace Pos.Settings.Changes.Apply
{
	internal class TypeInfo
	{
		private readonly Dictionary<string,PropertyInfo>    _properties;
		private readonly HashSet<string>                    _keys;

		internal HashSet<string> Keys => _keys;

		internal PropertyInfo GetPropertyInfo(string name)
		{
			_properties.TryGetValue(name, out PropertyInfo propertyInfo);
			return propertyInfo;
		}

		internal TypeInfo(Dictionary<string,PropertyInfo> properties, HashSet<string> keys)
		{
			_properties = properties;
			_keys = keys;
		}
	}
}
