/*
 * Reflects over the public properties of the type given at construction and returns a map from
 * serialized names to property descriptors, together with the names that act as unique keys.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pos.Settings.Changes.Apply
{
    internal class GetTypeInfoTask
	{
		private readonly Type _type;

		internal GetTypeInfoTask(Type type)
		{
			_type = type;
		}

		internal TypeInfo Execute()
		{
			var fields = new Dictionary<string, PropertyInfo>();
			var uniqueKeys = new HashSet<string>();
			foreach (var propertyInfo in _type.GetProperties())
			{
				var element = propertyInfo.GetCustomAttributes(typeof (XmlSerializeNameAttribute), false).SingleOrDefault() as XmlSerializeNameAttribute;
				// The name from the serialize-name attribute, when present, replaces the property
				// name as the dictionary key.
				var name = element == null ? propertyInfo.Name : element.Name;
				var options = PropertyInfoOptions.None;
				// Date is checked first, so a property carrying both the date and time attributes
				// gets Date only.
				if (propertyInfo.GetCustomAttributes(typeof (XmlSerializeDateAttribute), false).SingleOrDefault() != null)
				{
					options = PropertyInfoOptions.Date;
				}
				else if (propertyInfo.GetCustomAttributes(typeof (XmlSerializeTimeAttribute), false).SingleOrDefault() != null)
				{
					options = PropertyInfoOptions.Time;
				}

				var fieldInfo = new PropertyInfo(propertyInfo, options);
				// Add throws if two properties resolve to the same name.
				fields.Add(name, fieldInfo);
				if (propertyInfo.GetCustomAttributes(typeof (UniqueKeyAttribute), false).SingleOrDefault() is UniqueKeyAttribute)
				{
					uniqueKeys.Add(name);
				}
			}

			// The Id fallback applies only when no property was marked as a unique key.
			if (uniqueKeys.Count == 0 && _type.GetInterface(typeof (IUniqueKeyInt32).FullName) != null)
			{
				uniqueKeys.Add("Id");
			}

			return new TypeInfo(fields, uniqueKeys);
		}
	}
}
