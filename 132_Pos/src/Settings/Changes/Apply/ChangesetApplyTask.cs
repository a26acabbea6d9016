using Syrator.Foundation;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Changes.Apply
{
	/// <summary>
	/// Applies the items of a changeset to an object graph (location settings or state) by
	/// reflection, and can undo what it applied.
	/// </summary>
	public class ChangesetApplyTask
	{
		private static readonly ConcurrentDictionary<Type, TypeInfo> _typeInfos = new ConcurrentDictionary<Type, TypeInfo>();
		private static readonly ConcurrentDictionary<Type, System.Reflection.PropertyInfo> _behaviorProperties = new ConcurrentDictionary<Type, System.Reflection.PropertyInfo>();

		private readonly Changeset _changeset;
		private readonly ChangesetApplyOptions _options;
		private readonly object _target;
		/// <summary>
		/// Undo steps of every change made, the latest on top.
		/// </summary>
		private readonly Stack<Action> _undo = new Stack<Action>();
		private ChangesetApplyErrors _errors;

		public ChangesetApplyTask(Changeset changeset, object target, ChangesetApplyOptions options = ChangesetApplyOptions.None)
		{
			_changeset = changeset;
			_target = target;
			_options = options;
		}

		/// <summary>
		/// Applies the changeset. Without SkipErroredItems the apply stops at the first error;
		/// with it, an errored item is undone and the rest are applied.
		/// </summary>
		public ChangesetApplyErrors Execute()
		{
			_errors = new ChangesetApplyErrors();
			var root = new ItemTargetInfo(_target, _target.GetType(), TargetClass.Object, null);
			ApplyItems(root, _changeset.Items);
			return _errors;
		}

		/// <summary>
		/// Undoes every change the apply made, in reverse order.
		/// </summary>
		public void Revert()
		{
			Undo(0);
		}

		private void Undo(int depth)
		{
			while (_undo.Count > depth)
			{
				_undo.Pop()();
			}
		}

		private bool ApplyItems(ItemTargetInfo target, Items items)
		{
			IEnumerable<Item> ordered = items;

			if ((_options & ChangesetApplyOptions.Lexicographical) != 0)
			{
				// OrderBy is stable: items without a target name ("") keep their order and come first.
				ordered = items.OrderBy(i => (i as TargetItem)?.Name ?? string.Empty, StringComparer.Ordinal).ToList();
			}

			foreach (var item in ordered)
			{
				var depth = _undo.Count;

				if (ApplyItem(target, item))
				{
					continue;
				}

				if ((_options & ChangesetApplyOptions.SkipErroredItems) == 0)
				{
					return false;
				}

				Undo(depth);
			}

			return true;
		}

		private bool ApplyItem(ItemTargetInfo target, Item item)
		{
			if (item.Type != ItemType.Target && target.ObjectClass != TargetClass.Object && target.Object == null)
			{
				return Error(ChangesetApplyErrorCode.TargetNotFound, item, target.Name);
			}

			switch (item.Type)
			{
				case ItemType.Target:
					var targetItem = (TargetItem)item;

					if (target.ObjectClass != TargetClass.Object || target.Object == null)
					{
						return Error(ChangesetApplyErrorCode.InvalidOperation, item, targetItem.Name);
					}

					var itemTarget = new GetItemTargetInfoTask(target, targetItem.Name).Execute();

					if (itemTarget == null)
					{
						return Error(ChangesetApplyErrorCode.TargetNotFound, item, targetItem.Name);
					}

					return ApplyItems(itemTarget, targetItem.Children);

				case ItemType.New:
					return ApplyNew(target, (NewItem)item);

				case ItemType.Edit:
					return ApplyEdit(target, (EditItem)item);

				case ItemType.Delete:
					return ApplyDelete(target, (DeleteItem)item);
			}

			return Error(ChangesetApplyErrorCode.InvalidOperation, item);
		}

		private bool ApplyNew(ItemTargetInfo target, NewItem item)
		{
			if (target.ElementClass == TargetClass.Primitive || target.ElementTypes == null
			||  target.ObjectClass == TargetClass.Object && target.SetAction == null)
			{
				return Error(ChangesetApplyErrorCode.InvalidOperation, item);
			}

			object element;

			if (target.Object is IObjectCreator creator && target.ObjectClass != TargetClass.Object)
			{
				element = creator.Create(item.NewItemType);
			}
			else
			{
				Type type = null;

				if (item.NewItemType != null ? !target.ElementTypes.TryGetValue(item.NewItemType, out type)
				                             : target.ElementTypes.Count != 1)
				{
					return Error(ChangesetApplyErrorCode.InvalidOperation, item, item.NewItemType);
				}

				type = type ?? target.ElementTypes.Values.Single();
				element = Activator.CreateInstance(type, true);
			}

			if (!SetProperties(element, item))
			{
				return false;
			}

			switch (target.ObjectClass)
			{
				case TargetClass.Dictionary:
					var dictionary = (IDictionary)target.Object;

					if (!GetDictionaryKey(target, item, out var key))
					{
						return Error(ChangesetApplyErrorCode.InvalidOperation, item);
					}

					if (dictionary.Contains(key))
					{
						return Error(ChangesetApplyErrorCode.Duplicate, item);
					}

					dictionary.Add(key, element);
					_undo.Push(() => dictionary.Remove(key));
					break;

				case TargetClass.List:
					var list = (IList)target.Object;

					if (FindInList(list, item) >= 0)
					{
						return Error(ChangesetApplyErrorCode.Duplicate, item);
					}

					list.Add(element);
					_undo.Push(() => list.Remove(element));
					break;

				default:
					var old = target.Object;
					target.SetAction(element);
					_undo.Push(() => target.SetAction(old));
					break;
			}

			return ApplyItems(ElementTarget(element, target), item.Children);
		}

		private bool ApplyEdit(ItemTargetInfo target, EditItem item)
		{
			object element;

			switch (target.ObjectClass)
			{
				case TargetClass.Dictionary:
					if (!GetDictionaryKey(target, item, out var key) || !((IDictionary)target.Object).Contains(key))
					{
						return Error(ChangesetApplyErrorCode.ItemNotFound, item);
					}

					element = ((IDictionary)target.Object)[key];
					break;

				case TargetClass.Object:
					element = target.Object;

					if (element == null)
					{
						return Error(ChangesetApplyErrorCode.ItemNotFound, item);
					}
					break;

				default:
					// Elements of a list cannot be edited; the list should be a keyed collection.
					return Error(ChangesetApplyErrorCode.InvalidOperation, item);
			}

			return SetProperties(element, item) && ApplyItems(ElementTarget(element, target), item.Children);
		}

		private bool ApplyDelete(ItemTargetInfo target, DeleteItem item)
		{
			switch (target.ObjectClass)
			{
				case TargetClass.Dictionary:
					var dictionary = (IDictionary)target.Object;

					if (!GetDictionaryKey(target, item, out var key) || !dictionary.Contains(key))
					{
						return Error(ChangesetApplyErrorCode.ItemNotFound, item);
					}

					var removed = dictionary[key];
					dictionary.Remove(key);
					_undo.Push(() => dictionary.Add(key, removed));
					return true;

				case TargetClass.List:
					var list = (IList)target.Object;
					var index = FindInList(list, item);

					if (index < 0)
					{
						return Error(ChangesetApplyErrorCode.ItemNotFound, item);
					}

					var element = list[index];
					list.RemoveAt(index);
					_undo.Push(() => list.Insert(index, element));
					return true;

				case TargetClass.Object when target.SetAction != null:
					var old = target.Object;
					target.SetAction(null);
					_undo.Push(() => target.SetAction(old));
					return true;
			}

			return Error(ChangesetApplyErrorCode.InvalidOperation, item);
		}

		/// <summary>
		/// Sets the item's properties on the object through the value converter.
		/// </summary>
		private bool SetProperties(object instance, PropertiedItem item)
		{
			var typeInfo = GetTypeInfo(instance.GetType());

			foreach (var property in item.Properties)
			{
				if (instance is IPropertyAccessor accessor && accessor.GetValue(property.Name, out var oldString))
				{
					if (!accessor.SetValue(property.Name, property.Value))
					{
						return Error(ChangesetApplyErrorCode.PropertyNotFound, item, property.Name);
					}

					_undo.Push(() => accessor.SetValue(property.Name, oldString));
					continue;
				}

				var propertyInfo = typeInfo.GetPropertyInfo(property.Name);

				if (propertyInfo == null)
				{
					return Error(ChangesetApplyErrorCode.PropertyNotFound, item, property.Name);
				}

				if (!ValueConverter.Parse(property.Value, propertyInfo.Type, (ValueConverterOptions)propertyInfo.Options, out var value))
				{
					return Error(ChangesetApplyErrorCode.InvalidOperation, item, property.Name);
				}

				var oldValue = propertyInfo.GetValue(instance);
				SetValue(propertyInfo, instance, value);
				_undo.Push(() => SetValue(propertyInfo, instance, oldValue));
			}

			return true;
		}

		/// <summary>
		/// Sets a property; without TriggerSettingsChanged the object's SetPropertyBehavior (the
		/// node settings' change tracking) is detached while it is set.
		/// </summary>
		private void SetValue(PropertyInfo propertyInfo, object instance, object value)
		{
			var behaviorProperty = (_options & ChangesetApplyOptions.TriggerSettingsChanged) == 0
				? _behaviorProperties.GetOrAdd(instance.GetType(), i => i.GetProperty("SetPropertyBehavior"))
				: null;
			var behavior = behaviorProperty?.GetValue(instance, null);

			if (behavior == null)
			{
				propertyInfo.SetValue(instance, value);
				return;
			}

			behaviorProperty.SetValue(instance, null, null);

			try
			{
				propertyInfo.SetValue(instance, value);
			}
			finally
			{
				behaviorProperty.SetValue(instance, behavior, null);
			}
		}

		/// <summary>
		/// The dictionary key of an item: the value of the property the collection is keyed by
		/// (its XmlSerializeKey, else the element's unique key), parsed to the key type.
		/// </summary>
		private static bool GetDictionaryKey(ItemTargetInfo target, PropertiedItem item, out object key)
		{
			key = null;
			var keyAttribute = target.ObjectType.GetCustomAttributes(typeof(XmlSerializeKeyAttribute), true)
				.FirstOrDefault() as XmlSerializeKeyAttribute;
			var dictionaryType = target.ObjectType.GetInterface("System.Collections.Generic.IDictionary`2", false);
			var valueType = dictionaryType.GetGenericArguments()[1];
			var keyName = keyAttribute?.Name ?? GetTypeInfo(valueType).Keys.FirstOrDefault() ?? "Id";
			var property = item.Properties.FirstOrDefault(i => i.Name == keyName);

			return property != null
			    && ValueConverter.Parse(property.Value, dictionaryType.GetGenericArguments()[0], ValueConverterOptions.None, out key)
			    && key != null;
		}

		/// <summary>
		/// The index of the list element whose unique keys all hold the item's values, or -1.
		/// </summary>
		private static int FindInList(IList list, PropertiedItem item)
		{
			for (var index = 0; index < list.Count; index++)
			{
				var element = list[index];

				if (element == null)
				{
					continue;
				}

				var typeInfo = GetTypeInfo(element.GetType());

				if (typeInfo.Keys.Count > 0 && typeInfo.Keys.All(key =>
				{
					var property = item.Properties.FirstOrDefault(i => i.Name == key);
					return property != null
					    && ValueConverter.ToString(typeInfo.GetPropertyInfo(key).GetValue(element)) == property.Value;
				}))
				{
					return index;
				}
			}

			return -1;
		}

		private static ItemTargetInfo ElementTarget(object element, ItemTargetInfo parent)
		{
			return new ItemTargetInfo(element, element.GetType(), TargetClass.Object, parent);
		}

		private static TypeInfo GetTypeInfo(Type type)
		{
			return _typeInfos.GetOrAdd(type, i => new GetTypeInfoTask(i).Execute());
		}

		private bool Error(ChangesetApplyErrorCode code, Item item, string name = null)
		{
			_errors.Add(new ChangesetApplyError(code, item, name));
			return false;
		}
	}
}
