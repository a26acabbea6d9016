using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Typing
{
    /// <summary>
    ///     A chunk of information about a particular type.
    /// </summary>
    public class TypeInfo
    {
        /// <summary>
        ///     The list of properties for this type.
        /// </summary>
        private readonly List<PropertyInfo> _properties;

        /// <summary>
        ///     Used to lookup properties by name.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> _propertyLookup;

        /// <summary>
        ///     The system type represented by this wrapper.
        /// </summary>
        private readonly Type _type;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="type">The system type represented by this wrapper.</param>
        /// <param name="properties">The properties of the system type.</param>
        internal TypeInfo(Type type, List<PropertyInfo> properties)
        {
            _type = type;
            _properties = properties;
            // ToDictionary throws ArgumentException on a duplicate name, so every property passed
            // in must have a distinct name. The lookup is case-sensitive, as the default string
            // comparer is.
            _propertyLookup = properties.ToDictionary(i => i.Name);
        }


        /// <summary>
        ///     Returns properties by type.
        /// </summary>
        public IEnumerable<PropertyInfo> Properties
        {
            // The list itself is returned typed as IEnumerable, so a caller that casts it back can
            // change the shared cached list.
            get { return _properties; }
        }

        /// <summary>
        ///     Retrieves a metadata encapsulation for a specific property.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The property, or null if there is none by that name.</returns>
        public PropertyInfo GetProperty(string name)
        {
            PropertyInfo result;
            // A missing name leaves result at its default, so the method returns null rather than
            // throwing; a null name makes the dictionary throw ArgumentNullException.
            _propertyLookup.TryGetValue(name, out result);
            return result;
        }

        /// <summary>
        ///     Retrieves the properties of a particular type.
        /// </summary>
        /// <param name="type">Filter for a particular property type.</param>
        /// <returns>The properties of the given data type.</returns>
        public List<PropertyInfo> GetPropertyInfosByType(DataType type)
        {
            // A new list is built on each call, so callers may change it freely; a type with no
            // match gives an empty list, never null.
            return _properties.Where(i => i.DataType == type).ToList();
        }
    }
}
