/*
 * Resolves one named member beneath a parent target so that setting changes can be applied to it.
 * Execute calls IdentifyObject to capture the member's value, its type, its declared root type and
 * a setter. GetClass then sorts the type into primitive, dictionary, list or plain object.
 * GetElementTypes builds an alias-to-type map, and the results are packed into a new
 * ItemTargetInfo that links back to the parent.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pos.Settings.Changes.Apply
{
	internal class GetItemTargetInfoTask
	{
		private readonly string _name;
		private object _object;
		private Type _objectType;
		private readonly ItemTargetInfo _parentTargetInfo;
		private Type _rootType;
		private Action<object> _setAction;

		internal GetItemTargetInfoTask(ItemTargetInfo parentTargetInfo, string name)
		{
			_parentTargetInfo = parentTargetInfo;
			_name = name;
		}

		internal ItemTargetInfo Execute()
		{
			if (!IdentifyObject())
			{
				// A null result means the parent has neither an override entry nor a property that
				// matches the name.
				return null;
			}

			TargetClass objectClass = GetClass(_objectType, out var elementType);

			Dictionary<string, Type> elementTypes;
			TargetClass elementClass;

			if (objectClass == TargetClass.Dictionary
			||  objectClass == TargetClass.List)
			{
				elementTypes = GetElementTypes(elementType);
				// The element type itself is classified here. For example, List<Shape> yields List
				// with element class Object, and its aliases come from Shape.
				elementClass = GetClass(elementType, out elementType);
			}
			else if (objectClass == TargetClass.Object)
			{
				// Aliases come from the declared property type, not the runtime type, so derived
				// instances still use the base type's alias table.
				elementTypes = GetElementTypes(_rootType);
				elementClass = objectClass;
			}
			else
			{
				elementTypes = null;
				elementClass = TargetClass.None;
			}

			return new ItemTargetInfo(_object, _objectType, objectClass, _parentTargetInfo, 
				_name, _setAction, elementTypes, elementClass);
		}

		private TargetClass GetClass(Type type, out Type elementType)
		{
			if (type.IsPrimitive)
			{
				elementType = null;
				return TargetClass.Primitive;
			}

			// Dictionary is tested before list, and for dictionaries the value type (generic
			// argument 1) becomes the element type.
			var interfaceType = type.GetInterface("System.Collections.Generic.IDictionary`2", false);

			if (interfaceType != null)
			{
				elementType = interfaceType.GetGenericArguments()[1];
				return TargetClass.Dictionary;
			}

			interfaceType = type.GetInterface("System.Collections.Generic.IList`1", false);

			if (interfaceType != null)
			{
				elementType = interfaceType.GetGenericArguments()[0];
				return TargetClass.List;
			}

			elementType = null;
			return TargetClass.Object;
		}

		private Dictionary<string,Type> GetElementTypes(Type rootType)
		{
			// DerivedTypeAliasAttribute entries take precedence, and XmlSerializeDerivedAttribute
			// is read only when there are none. A type with neither maps its own Name to itself.
			// Duplicate aliases make Dictionary.Add throw.
			var aliasAttributes = rootType.GetCustomAttributes(typeof(DerivedTypeAliasAttribute), false);
			var elementTypes = new Dictionary<string,Type>();

			if (aliasAttributes.Length > 0)
			{
				foreach (DerivedTypeAliasAttribute attribute in aliasAttributes)
				{
					elementTypes.Add(attribute.Alias, attribute.Type);
				}
			}
			else
			{
				var derivedAttributes = rootType.GetCustomAttributes(typeof(XmlSerializeDerivedAttribute), false);
				elementTypes = new Dictionary<string,Type>();

				if (derivedAttributes.Length == 0)
				{
					elementTypes.Add(rootType.Name, rootType);
				}
				else
				{
					foreach (XmlSerializeDerivedAttribute dervivedAttribute in derivedAttributes)
					{
						elementTypes.Add(dervivedAttribute.Alias, dervivedAttribute.Type);
					}
				}
			}

			return elementTypes;
		}

		private bool IdentifyObject()
		{
			var parent = _parentTargetInfo.Object;

			if (parent is IItemTargetOverride)
			{
				var itemTargetOverride = parent as IItemTargetOverride;

				// If the override declines, the lookup falls through to reflection over the
				// parent's public properties.
				if (itemTargetOverride.GetItemTarget(_name, out _object, out _objectType))
				{
					_rootType = _objectType;
					_setAction = (i => itemTargetOverride.SetItemTarget(_name, i));
					return true;
				}
			}

			var parentType = _parentTargetInfo.ObjectType;
			var found      = false;

			foreach (var property in parentType.GetProperties())
			{
				if (property.Name == _name)
				{
					found = true;
				}
				else
				{
					// SingleOrDefault throws if a property carries more than one
					// XmlSerializeNameAttribute.
					var attribute = property.GetCustomAttributes(typeof(XmlSerializeNameAttribute), false)
						.SingleOrDefault() as XmlSerializeNameAttribute;

					if (attribute != null && attribute.Name == _name)
					{
						found = true;
					}
				}

				if (found)
				{
					_object = property.GetValue(parent, null);
					// A null value falls back to the declared type, so classification still works.
					_objectType = _object == null ? property.PropertyType : _object.GetType();
					_rootType = property.PropertyType;
					// The setter captures this parent and property, so it writes back into the
					// same slot the value was read from.
					_setAction = (i => property.SetValue(parent, i, null));
					return true;
				}
			}

			return false;
		}
	}
}
