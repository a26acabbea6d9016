/*
 * Holds an immutable description of one node in a settings target path. It records the current
 * value, its type and class, the name under which the parent exposes it, and a setter that writes
 * a replacement back into the parent. ParentTargetInfo links the nodes into a chain toward the
 * root.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Apply
{
	internal class ItemTargetInfo
	{
		private readonly TargetClass                _elementClass;
		private readonly Dictionary<string,Type>    _elementTypes;
		private readonly string                     _name;
		private readonly object                     _object;
		private readonly TargetClass                _objectClass;
		private readonly Type                       _objectType;
		private readonly ItemTargetInfo             _parentTargetInfo;
		private readonly Action<object>             _setAction;

		internal TargetClass ElementClass                  => _elementClass;
		internal Dictionary<string,Type> ElementTypes      => _elementTypes;
		internal string Name                               => _name;
		internal object Object                             => _object;
		internal TargetClass ObjectClass                   => _objectClass;
		internal Type ObjectType                           => _objectType;
		internal ItemTargetInfo ParentTargetInfo           => _parentTargetInfo;
		internal Action<object> SetAction                  => _setAction;

		internal ItemTargetInfo(
			object objectItem,
			Type objectType,
			TargetClass objectClass,
			ItemTargetInfo parentTargetInfo,
			string name = null,
			Action<object> setAction = null,
			Dictionary<string,Type> elementTypes = null,
			TargetClass elementClass = TargetClass.None)
		{
			_object           = objectItem;
			_objectType       = objectType;
			_objectClass      = objectClass;
			_parentTargetInfo = parentTargetInfo;
			_name             = name;
			_setAction        = setAction;
			_elementTypes     = elementTypes;
			_elementClass     = elementClass;
		}
	}
}
