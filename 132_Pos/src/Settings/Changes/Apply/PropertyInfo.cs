using System.Reflection;

namespace Pos.Settings.Changes.Apply
{
    using Options = Pos.Options;

	/// <summary>
	/// Wraps a reflected property with options; indexers are not supported since the index argument
	/// is always null.
	/// </summary>
	internal class PropertyInfo
	{
		private readonly PropertyInfoOptions _options;
		private readonly System.Reflection.PropertyInfo _property;

		internal PropertyInfoOptions Options => _options;
		internal System.Type Type => _property.PropertyType;

		internal PropertyInfo(System.Reflection.PropertyInfo property, PropertyInfoOptions options)
		{
			_property = property;
			_options  = options;
		}

		internal object GetValue(object instance)
		{
			return _property.GetValue(instance, null);
		}

		internal void SetValue(object instance, object value)
		{
			_property.SetValue(instance, value, null);
		}
	}
}
