/*
 * Decides whether a modifier included on an item counts as required, with or without a plain
 * request. IsModifierRequiredWhenPlain hands off to IsModifierRequired unless some included
 * modifier on the parent is marked plain. A modifier's requirement depends on its position: it is
 * required only if it falls among the first Minimum active modifiers of its group, using the group
 * minimum from location settings.
 */
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Windows.CustomControls;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.OperationHandlers;

public class ConversationalOrderingHandler : IConversationalOrderingHandler
{
	private ILocationSettings _settings;

	public ConversationalOrderingHandler(ILocationSettings settings)
	{
		_settings = settings;
	}

	public bool IsModifierRequiredWhenPlain(ItemIncludedModifier item, Item parent)
	{
		if (item == null)
		{
			return false;
		}
		// When any of the parent's modifiers is plain, group minimums are ignored and only
		// modifiers that are both plain and included count as required.
		if (parent.IncludedModifiers.Any((ItemIncludedModifier im) => im.Plain))
		{
			return item.Plain && item.IsIncluded;
		}
		return IsModifierRequired(item, parent);
	}

	public bool IsModifierRequired(ItemIncludedModifier item, Item parent)
	{
		if (item == null)
		{
			return false;
		}
		if (!item.AutomaticallyAdd && !item.IsIncluded)
		{
			return false;
		}
		ModifierGroup modifierGroup = _settings.ModifierGroups.GetById(item.ModifierGroupId);
		// Active means included or automatically added, in the parent's list order. Example: the
		// group has Minimum 2 and the active list is [A, B, C]. B sits at index 1 and is required,
		// C sits at index 2 and is not. An item that is not found gives -1 and is not required.
		int index = (from x in parent.IncludedModifiers
			where (x.IsIncluded || x.AutomaticallyAdd) && x.ModifierGroupId == item.ModifierGroupId
			select x).ToList().IndexOf(item);
		return index > -1 && index < modifierGroup.Minimum;
	}

	public void UpdateConversationalOrderingButton(UserDefinedButtonControl userDefinedButton, ItemIncludedModifier itemIncludedModifier, OrderItemModifier orderItemModifier, bool plain, bool required)
	{
		throw new System.NotImplementedException("Implementation to be added in BRNK-36455");
	}

	public void UpdateConversationalOrderingButtons(OrderItems selectedOrderItems, OrderItemModifiers selectedModifiers, List<UIPanel> panels)
	{
		throw new System.NotImplementedException("Implementation to be added in BRNK-36455");
	}

	public void UpdateConversationalOrderingButtonForComponent(UserDefinedButtonControl userDefinedButton, bool isSelectedVisible)
	{
		throw new System.NotImplementedException("Implementation to be added in BRNK-36455");
	}
}
