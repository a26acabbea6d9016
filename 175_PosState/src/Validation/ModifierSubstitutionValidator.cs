/*
 * Checks modifier substitution on order items against location settings using two rules, and each
 * public ValidateModifierSubstitution overload runs them in turn, returning the first failing
 * status or a success status. The cross-group rule stops a Sub-coded modifier from following a
 * For-coded modifier in a different group unless both groups allow substitution across groups. The
 * flow rule requires each Sub code to come right after a For code and rejects two For codes in a
 * row. Each rule has an overload for one modifier being added, which looks only at the current
 * last modifier, and overloads that walk orders, items and nested modifier lists recursively.
 * Below event state version 33.14 neither rule applies, and from 33.14 up to 34.01 only the
 * cross-group rule does.
 */
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pos.State.Validation
{
	/// <summary>
	/// Holds no state, so one instance can serve any number of calls; every overload builds its own
	/// status objects.
	/// </summary>
	public class ModifierSubstitutionValidator : IModifierSubstitutionValidator
	{
		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionAcrossGroupsStatus ValidateModifierSubstitutionCrossMultipleGroups(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemBase orderItemAddModifierTo, OrderItemModifier modifierBeingAdded)
		{
			// Deleted modifiers are dropped before delegating, so the previous modifier chosen in
			// the next overload is a live one.
			var orderItemModifiers = new OrderItemModifiers(orderItemAddModifierTo.Modifiers.Where(x => !x.Deleted).ToList());
			return ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, orderItemModifiers, modifierBeingAdded);
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionAcrossGroupsStatus ValidateModifierSubstitutionCrossMultipleGroups(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers, OrderItemModifier modifierBeingAdded)
		{
			var returnStatus = new ModifierSubstitutionAcrossGroupsStatus();

			// Below version 33.14 this rule does not apply and the default status is returned.
			if (eventStateVersion < 33.14m)
			{
				return returnStatus;
			}

			// With no existing modifiers there is nothing to pair with, so the addition passes
			// here; a leading Sub is left to the flow rule.
			if (!modifiers.Any())
			{
				return returnStatus;
			}

			// A zero code id is not looked up and passes.
			if (modifierBeingAdded.ModifierCodeId == 0)
			{
				return returnStatus;
			}

			// Only an active, non-deleted code of type Sub triggers the check; the lookup scans
			// all code values rather than indexing by id.
			var modifierCode = locationSettings.ModifierCodes.Values.FirstOrDefault(x => !x.IsDeleted && x.Active && x.Type == ModCodeType.Sub && x.Id == modifierBeingAdded.ModifierCodeId);
			if (modifierCode == null)
			{
				return returnStatus;
			}

			var currentMod = modifierBeingAdded;
			var incomingGroup = locationSettings.ModifierGroups.GetById(currentMod.ModifierGroupId);
			if (incomingGroup == null)
			{
				return returnStatus;
			}

			// The previous modifier is the one with the highest Id, not the last in list order:
			// for Ids 5, 9, 7 it is the modifier with Id 9.
			var previousMod = modifiers.OrderBy(x => x.Id).Last();
			// The check only pairs with a preceding active For code; if the previous modifier has
			// any other code, this rule passes and ordering is left to the flow rule.
			var previousModCode = locationSettings.ModifierCodes.Values.FirstOrDefault(x => !x.IsDeleted && x.Active && x.Type == ModCodeType.For && previousMod.ModifierCodeId == x.Id);
			if (previousModCode == null)
			{
				return returnStatus;
			}

			var possibleNextMod = previousMod;
			var existingGroup = locationSettings.ModifierGroups.GetById(possibleNextMod.ModifierGroupId);
			if (existingGroup == null)
			{
				return returnStatus;
			}

			// Substituting within the same group is always allowed.
			if (incomingGroup.Id == existingGroup.Id)
			{
				return returnStatus;
			}

			// Crossing groups passes only when both groups allow it.
			if (incomingGroup.AllowSubstitutionAcrossGroups && existingGroup.AllowSubstitutionAcrossGroups)
			{
				return returnStatus;
			}

			var returnStatusInvalid = returnStatus;
			// When only the incoming group allows crossing, the incoming group and the added
			// modifier's item are reported.
			if (incomingGroup.AllowSubstitutionAcrossGroups)
			{
				returnStatusInvalid.ModifierGroup = incomingGroup;
				returnStatusInvalid.Modifier = locationSettings.Items.GetById(currentMod.ItemId);
				return returnStatusInvalid;
			}

			// Otherwise the incoming group does not allow crossing, and the existing group with
			// the previous modifier's item is reported, whether or not the existing group allows
			// it.
			returnStatusInvalid.ModifierGroup = existingGroup;
			returnStatusInvalid.Modifier = locationSettings.Items.GetById(previousMod.ItemId);
			return returnStatusInvalid;
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionAcrossGroupsStatus ValidateModifierSubstitutionCrossMultipleGroups(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers)
		{
			// Walks a whole modifier list, pairing each Sub-coded modifier with the modifier just
			// before it in list order, then recurses into nested modifiers; the first failure at
			// any depth is returned.
			var returnStatus = new ModifierSubstitutionAcrossGroupsStatus();

			if (eventStateVersion < 33.14m)
			{
				return returnStatus;
			}

			if (!modifiers.Any())
			{
				return returnStatus;
			}
			
			// Every non-failing path sets lastModifier to the current modifier, so it is always
			// the immediately preceding non-deleted modifier, whatever its code.
			OrderItemModifier lastModifier = null;
			// Like the flow check, this loop skips deleted modifiers.
			foreach (var modifier in modifiers.Where(x => !x.Deleted))
			{
				if (modifier.ModifierCodeId == 0)
				{
					lastModifier = modifier;
					continue;
				}

				var modifierCode = locationSettings.ModifierCodes.Values.FirstOrDefault(x => !x.IsDeleted && x.Active && x.Type == ModCodeType.Sub && x.Id == modifier.ModifierCodeId);
				if (modifierCode == null)
				{
					lastModifier = modifier;
					continue;
				}

				// A Sub at the head of the list has nothing before it and passes here.
				if (lastModifier == null)
				{
					lastModifier = modifier;
					continue;
				}

				var currentMod = modifier;
				var incomingGroup = locationSettings.ModifierGroups.GetById(currentMod.ModifierGroupId);
				if (incomingGroup == null)
				{
					lastModifier = modifier;
					continue;
				}

				// Example: a For in group A then a Sub in group B, where only B allows crossing,
				// fails with group B and the Sub's item; if neither allows it, group A and the
				// For's item are reported.
				var previousModCode = locationSettings.ModifierCodes.Values.FirstOrDefault(x => !x.IsDeleted && x.Active && x.Type == ModCodeType.For && lastModifier.ModifierCodeId == x.Id);
				if (previousModCode == null)
				{
					lastModifier = modifier;
					continue;
				}

				var possibleNextMod = lastModifier;
				var existingGroup = locationSettings.ModifierGroups.GetById(possibleNextMod.ModifierGroupId);
				if (existingGroup == null)
				{
					lastModifier = modifier;
					continue;
				}

				if (incomingGroup.Id == existingGroup.Id)
				{
					lastModifier = modifier;
					continue;
				}

				if (incomingGroup.AllowSubstitutionAcrossGroups && existingGroup.AllowSubstitutionAcrossGroups)
				{
					lastModifier = modifier;
					continue;
				}

				var returnStatusInvalid = returnStatus;
				if (incomingGroup.AllowSubstitutionAcrossGroups)
				{
					returnStatusInvalid.ModifierGroup = incomingGroup;
					returnStatusInvalid.Modifier = locationSettings.Items.GetById(currentMod.ItemId);
					return returnStatusInvalid;
				}

				returnStatusInvalid.ModifierGroup = existingGroup;
				returnStatusInvalid.Modifier = locationSettings.Items.GetById(lastModifier.ItemId);
				return returnStatusInvalid;
			}

			// This loop visits every modifier, deleted ones included, and checks each nested list
			// on its own, so pairs never span nesting levels.
			foreach (var modifier in modifiers)
			{
				var nestedModStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, modifier.Modifiers);
				if (!nestedModStatus.IsValid)
				{
					return nestedModStatus;
				}
			}

			return returnStatus;
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionAcrossGroupsStatus ValidateModifierSubstitutionCrossMultipleGroups(decimal eventStateVersion, ILocationSettings locationSettings, OrderItems orderItems)
		{
			// Checks each non-deleted order item's modifier tree and returns the first failure
			// found.
			if (eventStateVersion < 33.14m)
			{
				return new ModifierSubstitutionAcrossGroupsStatus();
			}
			
			foreach (var orderItem in orderItems.Where(x => !x.Deleted))
			{
				var nestedModStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, orderItem.Modifiers);
				if (!nestedModStatus.IsValid)
				{
					return nestedModStatus;
				}
			}

			return new ModifierSubstitutionAcrossGroupsStatus();
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionAcrossGroupsStatus ValidateModifierSubstitutionCrossMultipleGroups(decimal eventStateVersion, ILocationSettings locationSettings, Order order)
		{
			if (eventStateVersion < 33.14m)
			{
				return new ModifierSubstitutionAcrossGroupsStatus();
			}

			// The order's entries are copied into a new OrderItems so the OrderItems overload can
			// be reused.
			var orderItems = new OrderItems();
			orderItems.AddRange(order.Entries.Items);

			return ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, orderItems);
		}
		
		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionFlowStatus ValidateModifierSubstitutionFlow(decimal eventStateVersion, ILocationSettings locationSettings, Order order)
		{
			// The flow rule starts at version 34.01, later than the cross-group rule.
			if (eventStateVersion < 34.01m)
			{
				return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);
			}
			
			return ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, order.Entries.Items);
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionFlowStatus ValidateModifierSubstitutionFlow(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers)
		{
			if (eventStateVersion < 34.01m)
			{
				return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);
			}
			
			// previousModCodeType holds the type of the immediately preceding Sub or For modifier
			// and is cleared by onContinue when a modifier with the default code, an unknown code
			// or another code type comes between; lastModifier is not cleared, so it can point
			// past such modifiers.
			ModCodeType? previousModCodeType = null;
			OrderItemModifier lastModifier = null;

			void onContinue()
			{
				previousModCodeType = null;
			}
				
			foreach (var modifier in modifiers.Where(x => !x.Deleted))
			{
				if (modifier.ModifierCodeId == ModifierCode.Default.Id)
				{
					onContinue();
					continue;
				}

				// Unlike the cross-group rule, the code is found by id without filtering out
				// inactive or deleted codes.
				var modifierCode = locationSettings.ModifierCodes.GetById(modifier.ModifierCodeId);
				if (modifierCode == null)
				{
					onContinue();
					continue;
				}

				if (modifierCode.Type != ModCodeType.Sub && modifierCode.Type != ModCodeType.For)
				{
					onContinue();
					continue;
				}
				
				// Two For codes in a row report SubSub with the second For as the modifier and the
				// first as the previous one.
				if (modifierCode.Type == ModCodeType.For && previousModCodeType == ModCodeType.For)
				{
					return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.SubSub, modifier, lastModifier);
				}

				// Trace: For, Sub, For, Sub passes; a leading Sub, For then Default then Sub, or
				// For, Sub, Sub each report NoSub at the offending Sub.
				if (modifierCode.Type == ModCodeType.Sub && previousModCodeType != ModCodeType.For)
				{
					return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoSub, modifier, lastModifier);
				}
				
				previousModCodeType = modifierCode.Type;
				lastModifier = modifier;
			}

			// Nested lists are checked only after the whole top level passes, each with fresh
			// state.
			foreach (var modifier in modifiers)
			{
				var nestedModStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, modifier.Modifiers);
				if (!nestedModStatus.IsValid)
				{
					return nestedModStatus;
				}
			}

			return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionFlowStatus ValidateModifierSubstitutionFlow(decimal eventStateVersion, ILocationSettings locationSettings, IEnumerable<OrderItem> orderItems)
		{
			if (eventStateVersion < 34.01m)
			{
				return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);
			}

			// Deleted items are skipped; each item's modifier tree is checked in turn and the
			// first failure is returned.
			foreach (var orderItem in orderItems.Where(x => !x.Deleted))
			{
				var nestedModStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, orderItem.Modifiers);
				if (!nestedModStatus.IsValid)
				{
					return nestedModStatus;
				}
			}

			return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionFlowStatus ValidateModifierSubstitutionFlow(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemBase orderItemAddModifierTo, OrderItemModifier modifierBeingAdded)
		{
			// Only live modifiers are passed on, so the last-modifier lookup in the next overload
			// sees the current tail of the list.
			var orderItemModifiers = new OrderItemModifiers(orderItemAddModifierTo.Modifiers.Where(x => !x.Deleted).ToList());
			return ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, orderItemModifiers, modifierBeingAdded);
		}

		/// <summary>
		/// Determine if the modifier being added meets the requirement for modifier substitution
		/// </summary>
		public ModifierSubstitutionFlowStatus ValidateModifierSubstitutionFlow(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers,
			OrderItemModifier modifierBeingAdded)
		{
			// Checks only how the added modifier pairs with the last non-deleted modifier in list
			// order, which, unlike the cross-group overload, is not chosen by Id.
			var returnStatus = new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoError);

			if (eventStateVersion < 34.01m)
			{
				return returnStatus;
			}
			
			if (modifierBeingAdded.ModifierCodeId == ModifierCode.Default.Id)
			{
				return returnStatus;
			}

			var modifierAddingCode = locationSettings.ModifierCodes.GetById(modifierBeingAdded.ModifierCodeId);
			// Unknown codes and codes other than Sub and For never affect the flow.
			if (modifierAddingCode == null || (modifierAddingCode.Type != ModCodeType.Sub && modifierAddingCode.Type != ModCodeType.For))
			{
				return returnStatus;
			}

			var lastModifierRight = modifiers.LastOrDefault(x => !x.Deleted);
			// A Sub added to an empty list has nothing before it and fails as NoSub with no
			// previous modifier; a For added there passes.
			if (lastModifierRight == null && modifierAddingCode.Type == ModCodeType.Sub)
			{
				return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoSub, modifierBeingAdded, null);
			}
			
			if (lastModifierRight == null)
			{
				return returnStatus;
			}

			// The default code is treated as having no type, so a Sub added after it fails as
			// NoSub.
			var lastModifierCode = lastModifierRight.ModifierCodeId == ModifierCode.Default.Id ? null : locationSettings.ModifierCodes.GetById(lastModifierRight.ModifierCodeId);
			if (modifierAddingCode.Type == ModCodeType.Sub)
			{
				if (lastModifierCode?.Type != ModCodeType.For)
				{
					return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.NoSub, modifierBeingAdded, lastModifierRight);
				}
			}

			// A Sub after a Sub has already failed as NoSub, so SubSub is reported here only for a
			// For after a For; a For after a Sub, or a Sub after a For, passes.
			if (modifierAddingCode.Type == lastModifierCode?.Type)
			{
				return new ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow.SubSub, modifierBeingAdded, lastModifierRight);
			}

			return returnStatus;
		}

		/// <inheritdoc />
		public ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemBase orderItemAddModifierTo, OrderItemModifier modifierBeingAdded)
		{
			// The cross-group rule runs first, so when both rules would fail only its status is
			// reported.
			var matchingGroupsStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, orderItemAddModifierTo, modifierBeingAdded);
			if (!matchingGroupsStatus.IsValid)
			{
				return matchingGroupsStatus;
			}

			var invalidModGroupSubStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, orderItemAddModifierTo, modifierBeingAdded);
			if (!invalidModGroupSubStatus.IsValid)
			{
				return invalidModGroupSubStatus;
			}

			return new ModifierSubstitutionSuccessStatus();
		}
		
		/// <inheritdoc />
		public ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItems orderItems)
		{
			// Same two-step order as the single-modifier overload, applied to every non-deleted
			// item and its nested modifiers.
			var matchingGroupsStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, orderItems);
			if (!matchingGroupsStatus.IsValid)
			{
				return matchingGroupsStatus;
			}
			
			var invalidModGroupSubStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, orderItems);
			if (!invalidModGroupSubStatus.IsValid)
			{
				return invalidModGroupSubStatus;
			}

			return new ModifierSubstitutionSuccessStatus();
		}
		
		/// <inheritdoc />
		public ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, OrderItemModifiers modifiers)
		{
			// Both checks walk this list and all nested lists below it.
			var matchingGroupsStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, modifiers);
			if (!matchingGroupsStatus.IsValid)
			{
				return matchingGroupsStatus;
			}
			
			var invalidModGroupSubStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, modifiers);
			if (!invalidModGroupSubStatus.IsValid)
			{
				return invalidModGroupSubStatus;
			}

			return new ModifierSubstitutionSuccessStatus();
		}
		
		/// <inheritdoc />
		public ModifierSubstitutionStatus ValidateModifierSubstitution(decimal eventStateVersion, ILocationSettings locationSettings, Order order)
		{
			// Each rule applies its own version gate, so below 34.01 the flow step returns NoError
			// and only the cross-group result can fail.
			var matchingGroupsStatus = ValidateModifierSubstitutionCrossMultipleGroups(eventStateVersion, locationSettings, order);
			if (!matchingGroupsStatus.IsValid)
			{
				return matchingGroupsStatus;
			}
			
			var invalidModGroupSubStatus = ValidateModifierSubstitutionFlow(eventStateVersion, locationSettings, order);
			if (!invalidModGroupSubStatus.IsValid)
			{
				return invalidModGroupSubStatus;
			}

			return new ModifierSubstitutionSuccessStatus();
		}
	}
}
