/*
 * Blocks a changeset that moves an item to another video group while that item, or a modifier
 * under an ordered item, is still on an unbumped order in a kitchen queue of its old group.
 * GetItemItems picks the edited items, and ShouldValidate reports whether any exist. Validate maps
 * each item id to its new group, compares that with the settings before apply, and scans queue
 * state after apply, adding one error per matching queue.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syrator.Collections.Generic;
using Pos.Settings.Changes;

namespace Pos.Changesets.
State.Validation
{
	public class KitchenVideoGroupItemValidator : IChangesetApplyStateValidator
	{
        private const string Items = "Items";

        private const string Id = "Id";
        private const string VideoGroupId = "VideoGroupId";

		/// <summary>
		/// A target named Items qualifies if any edit child sets VideoGroupId, yet all its edit
		/// children are returned, so Validate still skips those lacking one.
		/// </summary>
		private IEnumerable<EditItem> GetItemItems(Changeset changeset)
		{
            return changeset.Items
				.Where(ti => 
					ti is TargetItem && 
					((TargetItem)ti).Name.Equals(Items, StringComparison.OrdinalIgnoreCase) &&
					((TargetItem)ti).Children.OfType<EditItem>().Any(ei =>
						ei.Properties.Any(p => p.Name.Equals(VideoGroupId, StringComparison.OrdinalIgnoreCase))))
				.SelectMany(ti => ((TargetItem)ti).Children.OfType<EditItem>());
		}

		public bool ShouldValidate(Changeset changeset)
		{
            var itemItems = GetItemItems(changeset);
            return itemItems.Any();
		}

		public ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args)
		{
            var result = new ChangesetApplyStateValidatorResult();

			var itemItems = GetItemItems(args.Changeset);
			var ids = new Dictionary<int, int>();
			foreach(EditItem item in itemItems)
			{
				// SingleOrDefault throws on a duplicated property name; a missing, empty or
				// non-integer Id drops the item.
				var idProp = item.Properties.SingleOrDefault(x => x.Name.Equals(Id, StringComparison.OrdinalIgnoreCase));
				int id;
				if(!string.IsNullOrEmpty(idProp?.Value) && int.TryParse(idProp.Value, out id))
				{
					var videoGroupIdProp = item.Properties.SingleOrDefault(x => x.Name.Equals(VideoGroupId, StringComparison.OrdinalIgnoreCase));
					int videoGroupId;
					if(!string.IsNullOrEmpty(videoGroupIdProp?.Value) && int.TryParse(videoGroupIdProp.Value, out videoGroupId))
					{
						// Last edit wins for a repeated id: 7→2 then 7→4 leaves 7→4.
						ids[id] = videoGroupId;
					}
				}
			}

			foreach (var kvp in ids)
			{
				int itemId = kvp.Key;
				int itemVideoGroupIdAfterChange = kvp.Value;

				Item itemBeforeChange;
				// Only existing, undeleted items that had a non-zero group and are moving are
				// checked: item 7 moving from group 3 to 4 checks group 3's queues, while staying
				// in 3 skips it.
				if(args.SettingsBeforeApply.Items.TryGetValue(itemId, out itemBeforeChange) &&
					!itemBeforeChange.IsDeleted &&
					itemBeforeChange.VideoGroupId != 0 &&
					itemBeforeChange.VideoGroupId != itemVideoGroupIdAfterChange)
				{
					// Item's video group is changing
                    // Check kitchen queues linked to this item's current video group, to see if this item is still being transacted on

					var kitchenQueueIds = args.SettingsBeforeApply.VideoGroups.Values.FirstOrDefault(vg => vg.Id == itemBeforeChange.VideoGroupId && !vg.IsDeleted)?.KitchenQueueIds;
                    if(kitchenQueueIds != null && kitchenQueueIds.Count > 0)
					{
                        foreach(var kitchenQueueId in kitchenQueueIds)
						{
							var kqState = args.StateAfterApply.GetKitchenQueueState(kitchenQueueId);
							if (kqState != null)
							{
								var kitchenOrderItemsIncludingModifiers = kqState.KitchenOrders.Values
									.Where(x => !x.IsBumped)
									.SelectMany(x => x.Items)
									.ToList();
								if (kitchenOrderItemsIncludingModifiers.Any(x => x.ItemId == itemId))
								{
									string message = string.Format(Resources.ErrorMessages.CantUpdateItemVideoGroupBecauseOfOpenOrders, itemBeforeChange.Name);
									result.ValidationErrors.Add(message);
								}
								else if (kitchenOrderItemsIncludingModifiers
									.SelectMany(x => x.Modifiers.Values)
									.Traverse(x => x.Modifiers.Values).Any(x => x.ItemId == itemId))
								{
									string message = string.Format(Resources.ErrorMessages.CantUpdateItemVideoGroupBecauseOfOpenOrders, itemBeforeChange.Name);
									result.ValidationErrors.Add(message);
								}
							}
						}
					}
				}
			}

			return result;
		}
	}
}
