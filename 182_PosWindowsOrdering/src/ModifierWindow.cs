#pragma warning disable 1591
namespace Pos.Windows.Ordering
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;

	using Syrator.Utilities.Common;

	using Pos.Settings;
	using Pos.State;
	using Pos.State.Ordering;
	using Pos.State.Validation;
	using Pos.Windows.Controls;
	using Pos.Windows.CustomControls;
	using Pos.Windows.Ordering.Helper;
	using Pos.Windows.Ordering.Resources;

	/// <summary>
	///     Interaction logic for the Modifier Window
	/// </summary>
	public partial class ModifierWindow : PanelHostWindow
	{
		#region Fields

		private readonly bool _allowDeferredModifiers;

		private readonly decimal _currentStateVersion;

		private readonly HashSet<int> _flow = new HashSet<int>();

		private readonly UIModGroup _group;

		private readonly List<ModifierGroup> _groups;

		private readonly Item _item;

		private readonly UIPanelModItemNavigator _modifiers;

		private readonly bool _modifierBypassEnabled;

		private readonly UILabel _modifiersLabel;

		private readonly IModifierSubstitutionValidator _modifierSubstitutionValidator;

		private readonly Order _order;

		private readonly UIModOrderList _orderList;

		private readonly OrderItemBase _originalOrderItem;

		private readonly OrderItemBase _parentOrderItem;

		private readonly ILocationSettings _settings;

		private readonly OrderItemBase _workingOrderItem;

		private ModifierGroup _currentGroup;

		private int _currentGroupIndex = -1;

		private bool _editMode;

		private OrderItemModifier _lastModifier;

		private readonly HashSet<int> _visited = new HashSet<int>();

		#endregion

		#region Constructors and Destructors

		/// <summary>
		///     Constructs the ModifierWindow with an OrderItem
		/// </summary>
		/// <param name="order">Current order</param>
		/// <param name="parentOrderItem">Parent order item</param>
		/// <param name="orderItem">Order item</param>
		/// <param name="item">Settings item (coming from order item)</param>
		/// <param name="modifier"></param>
		public ModifierWindow(Order order, OrderItemBase parentOrderItem, OrderItemBase orderItem, Item item, OrderItemModifier modifier, bool allowDeferredModifiers, IModifierSubstitutionValidator modifierSubstitutionValidator, IClientInterface client)
			: base(SystemPanelId.ModifierGroup)
			// not used - just setting it null makes compiler angry, so setting it to -2 to be unique
		{
			Guard.ArgumentNotNull(client);
			_settings = client.Settings;
			_currentStateVersion = client.State.CurrentStateVersion;
			_modifierBypassEnabled = _settings.Options.Ordering.EnableModifierBypass;
			CurrentModifierCodeId = _settings.Options.Ordering.DefaultModifierCodeId;
			_allowDeferredModifiers = allowDeferredModifiers;
			_order = order.Clone();
			_originalOrderItem = orderItem;
			if (parentOrderItem != null)
			{
				_parentOrderItem = parentOrderItem.Clone();
			}
			_workingOrderItem = CreateWorkingItem(orderItem);
			_item = item;

			// for XAML in designer
			this.InitializeComponent();

			this.Loaded += this.ModifierWindow_Loaded;

			// ui controls
			_orderList = this.GetPanelUIControl<UIModOrderList>();
			_orderList.CurrentItem = _workingOrderItem;
			_orderList.GotFocus += this.OrderList_GotFocus;
			_orderList.Update();

			_groups = _settings.GetItemModifierGroups(_item);
			_group = this.GetPanelUIControl<UIModGroup>();
			_group.SetButtons(_item.Id, _groups);
			_group.ButtonClick += this.Group_ButtonClick;

			_modifiersLabel = this.GetPanelUIControl<UILabel>();
			_modifiers = this.GetPanelUIControl<UIPanelModItemNavigator>();

			_modifiers.ButtonClick += this.Modifier_ButtonClick;

			// go to correct page
			if (modifier != null)
			{
				this.ShowModifierGroup(modifier.ModifierGroupId);
			}
			else if (_originalOrderItem.DeferredModifiers.Any())
			{
				this.ShowModifierGroup(_originalOrderItem.DeferredModifiers.First().ModifierGroupId);
			}
			else
			{
				this.ShowModifiers();
			}

			_modifierSubstitutionValidator = modifierSubstitutionValidator;
		}

		#endregion

		#region Properties

		private int CurrentModifierCodeId { get; set; }

		public bool Modified { get; private set; }

		#endregion

		#region Methods

		private void AddModifierToOrder(OrderItemModifier modifier)
		{
			if (modifier == null)
			{
				// return without any changes
				return;
			}
			var modifierQuantity = 1;
			var weight = 1;
			// A current quantity of zero is treated as one, so the entry check never multiplies
			// down to nothing.
			var menuItemQuantity = OrderController.OrderManager.CurrentQuantity == 0 ? 1 : OrderController.OrderManager.CurrentQuantity;
			var numOfEntriesAfterModifierAdded = _order?.GetSumOfOrderEntries(_workingOrderItem);
			// Each accepted modifier is counted as its own quantity plus its weight plus every
			// modifier already on the item, all multiplied by the menu item quantity, so a large
			// quantity reaches the cap quickly. With quantity 3 and four existing modifiers: (1 +
			// 1 + 4) * 3 = 18 entries.
			var entriesCausedByCurrentModifier = (modifierQuantity + weight + _workingOrderItem.GetCountOfModifiers()) * menuItemQuantity;
			// The value from the order can be null; a lifted comparison against null is false, so
			// the cap is then not enforced. The message shows how many entries remain below the
			// maximum.
			if ((numOfEntriesAfterModifierAdded + entriesCausedByCurrentModifier) > Define.MaxAllowedEntriesNumber)
			{
				PosClientMessageBox.Show(string.Format(UserMessages.CannotAddMoreItemThanMaxToOrder, Define.MaxAllowedEntriesNumber - numOfEntriesAfterModifierAdded, Define.MaxAllowedEntriesNumber));
				return;
			}
			// Substitution is checked after the entry cap and before anything is removed, so a
			// rejected modifier leaves the working item untouched. A failed result that is not an
			// across-groups status is rejected without a message.
			var validationResult = this._modifierSubstitutionValidator.ValidateModifierSubstitution(this._currentStateVersion, this._settings, this._workingOrderItem, modifier);
			if (!validationResult.IsValid)
			{
				if (validationResult is ModifierSubstitutionAcrossGroupsStatus acrossGroupsStatus)
				{
					PosClientMessageBox.Show(string.Format(Pos.Windows.Resources.UserMessages.CannotSubstituteModifier, acrossGroupsStatus.Modifier.Name, acrossGroupsStatus.ModifierGroup.Name));
				}
				return;
			}

			// In a pick-one group a new plain modifier replaces the previous one. Only modifiers
			// with code type None in the current group are removed, so sub and for entries stay
			// paired.
			if (_currentGroup.Maximum == 1)
			{
				// replacing: need to remove any existing modifiers of the same type at the same level
				var modifiersToRemove = _workingOrderItem.Modifiers.Where(
						m =>
							{
								var modifierCodeType = ModCodeType.None;
								// The default code is not looked up in the code settings, so it is
								// resolved directly; an unknown code id resolves to null and is
								// treated as None.
								var modifierCode = m.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : _settings.ModifierCodes.GetById(m.ModifierCodeId);
								if (modifierCode != null)
								{
									modifierCodeType = modifierCode.Type;
								}
								return m.ModifierGroupId == _currentGroup.Id && modifierCodeType == ModCodeType.None;
							}).ToList();

				if (modifiersToRemove.Count > 0)
				{
					foreach (var modifierToRemove in modifiersToRemove)
					{
						_workingOrderItem.Modifiers.Remove(modifierToRemove);
					}
				}
			}

			_workingOrderItem.Modifiers.Add(modifier);
			_lastModifier = modifier;
			_orderList.Update();
			_modifiers.UpdateButtonPrices(ShowPrice);

			// A group with maximum 0 has no upper limit and never advances on its own. In edit
			// mode the next flow-required group after the current one is shown without checking
			// completion; a new item runs the full flow instead.
			if (_currentGroup.Maximum != 0 && this.GroupComplete(_currentGroup, false))
			{
				if (_editMode)
				{
					for (int nextGroup = _currentGroupIndex + 1; nextGroup < _groups.Count; nextGroup++)
					{
						if (_groups[nextGroup].FlowRequired)
						{
							this.ShowModifiers(nextGroup);
							break;
						}
					}
				}
				else
				{
					this.DoFlow(false);
				}
			}
		}

		private void ApplyChanges()
		{
			// Only the modifier and deferred modifier lists are copied back, and only when they
			// differ, so Modified stays false when the user made no net change.
			this.Modified = OrderingFunctionHelper.CheckForModifierDifferences(_originalOrderItem.Modifiers, _workingOrderItem.Modifiers);
			if (this.Modified)
			{
				// The working lists are handed over as they are, so the original item now shares
				// them with the working copy.
				_originalOrderItem.Modifiers = _workingOrderItem.Modifiers;
				_originalOrderItem.DeferredModifiers = _workingOrderItem.DeferredModifiers;
			}
		}

		private void ContinueFlow()
		{
			// Returns the first required flow group in the half-open range that is not complete
			// when visited groups count as done.
			int? FindGroupInRange(int startIndex, int endIndex) // try to find a required flow after the current one
			{
				for (int i = startIndex; i < endIndex; i++)
				{
					var group = this._groups[i];
					if (group.FlowRequired && !this.GroupComplete(group, true))
					{
						return group.Id;
					}
				}

				return null;
			}

			// The search starts at the current group itself, then wraps to the groups before it.
			// When every required group is complete, the view stays where it is.
			int? groupId = FindGroupInRange(_currentGroupIndex, _groups.Count)
				// wrap around and continue at the start
				?? FindGroupInRange(0, _currentGroupIndex);
			if (groupId != null)
			{
				this.ShowModifierGroup(groupId.Value);
			}
		}

		private OrderItemBase CreateWorkingItem(OrderItemBase orderItemBase)
		{
			// Edit mode is set here as a side effect: an item with an id is being edited, while id
			// -1 marks a new item added to the cloned order so entry counts include it.
			_editMode = false;

			OrderItemBase copySrc = null;

			if (orderItemBase is OrderItem orderItem)
			{
				var clonedOrderItem = orderItem.Clone();
				// The working copy is always a clone, so changes reach the caller only through
				// ApplyChanges.
				if (orderItem.Id == -1) // new order item
				{
					_order.Entries.AddItem(clonedOrderItem);
				}
				else
				{
					_editMode = true;
				}

				copySrc = clonedOrderItem;
			}
			else if (orderItemBase is OrderItemModifier modifier)
			{
				// This needs a parent item. A modifier not found on the cloned parent is added to
				// it as a clone, so it is present for later lookups.
				var modifierIndex = _parentOrderItem.Modifiers.IndexOf(modifier);
				var clonedModifier = modifier.Clone();
                if (modifierIndex == -1)
				{
					_parentOrderItem.Modifiers.Add(clonedModifier);
				}

				copySrc = clonedModifier;
			}

			return copySrc;
		}

		private void DoFlow(bool onDoneClick)
		{
			// A for modifier must be followed by its sub modifier before the flow can move on or
			// close.
			if (this.NeedsFor())
			{
				// in order to continue, for modifier must be selected
				PosClientMessageBox.Show(UserMessages.SelectForModifier);
				return;
			}

			bool hasAnyUnfulfilledRequired = _groups.Any(x => x.FlowRequired && !this.GroupComplete(x, true));
			// When deferred modifiers are allowed, unmet minimums do not block closing.
			bool hasFulfilled = _allowDeferredModifiers || _groups.All(this.GroupFulfilled);
			if (onDoneClick)
			{
				// if this is due to a Done button click (either primary or flow are valid cases)
				bool currentActionFulfilled = this.GroupFulfilled(_currentGroup);
				// Done on a satisfied required group moves on to the next unfinished required
				// group rather than closing.
				if (_currentGroup.FlowRequired && currentActionFulfilled && hasAnyUnfulfilledRequired)
				{
					// user clicked Done - try to go to next required flow group and continue
					this.ContinueFlow();
				}
				else if (_currentGroup.FlowRequired && !currentActionFulfilled && !_allowDeferredModifiers)
				{
					// user clicked done button, while not fulfilling required flow minimum and not allowing deferred modifiers - show message
					this.ShowUnfulfilledMessage();
				}
				else if (hasFulfilled)
				{
					// if minimum has been set and fulfilled in all groups, apply the changes and exit - if not save as deferred modifier we want to continue editing
					this.ApplyChanges();

					base.OnDone();
				}
				else
				{
					// otherwise go to the first group where minimum is not satisfied, which can happen if you check a required modifier, do not select enough modifiers in that group, and then click Done
					this.GoToFirstUnfulfilledGroup();
					this.ShowUnfulfilledMessage();
				}
			}
			else
			{
				// Automatic flow only moves on from a required group that has hit its maximum.
				// Reaching the minimum alone keeps the group open for more picks.
				if (_currentGroup.FlowRequired && this.GroupComplete(_currentGroup, false))
				{
					// switch to next flow if possible
					if (hasAnyUnfulfilledRequired)
					{
						// user reached max selection for flow - try to go to next required flow group and continue
						this.ContinueFlow();
					}
					else if (hasFulfilled)
					{
						// user reached max selection in final flow group (non-required and/or required), and minimum has been set and fulfilled in all groups, 
						// so apply the changes and exit - if not save as deferred modifier we want to continue editing
						this.ApplyChanges();

						// automatically close window
						base.OnDone();
					}
					else
					{
						// user reached max selection in final flow group (non-required and/or required), but minimum has not been set and fulfilled in all groups, 
						// so go to first unfulfilled group and continue editing - if not save as deferred modifier we want to continue editing
						this.GoToFirstUnfulfilledGroup();
					}
				}
			}
		}

		private string GetPrompt(ModifierGroup group)
		{
			string prompt;

			// A value of 0 means no limit for that bound. For example, minimum 2 and maximum 0
			// asks for at least two items, and 1 and 1 asks for exactly one.
			if (group.Minimum == 0)
			{
				prompt = group.Maximum == 0
										 ? UserMessages.PickAnyItems
										 : string.Format(UserMessages.PickItems, group.Maximum.ToString());
			}
			else if (group.Maximum == 0)
			{
				prompt = group.Minimum == 1
									 ? UserMessages.PickAtLeastOneItem
									 : string.Format(UserMessages.PickNumberItems, group.Minimum.ToString());
			}
			else if (group.Minimum == group.Maximum)
			{
				prompt = group.Minimum == 1
									 ? UserMessages.PickOneItem
									 : string.Format(UserMessages.PickItems2, group.Minimum.ToString());
			}
			else
			{
				prompt = string.Format(
					UserMessages.PickItems3,
					group.Minimum.ToString(),
					group.Maximum.ToString());
			}

			return prompt;
		}

		private void GoToFirstUnfulfilledGroup()
		{
			// Only the minimum is checked here; visited state and flow flags are ignored.
			var firstGroup = _groups.FirstOrDefault(
				x => !this.GroupFulfilled(x));

			if (firstGroup != null)
			{
				this.ShowModifierGroup(firstGroup.Id);
			}
		}

		private void Group_ButtonClick(object sender, EventArgs e)
		{
			var group = (ModifierGroup)sender;

			int groupIndex = _groups.IndexOf(group);

			this.ShowModifiers(groupIndex);

			// Clears any sticky code when the group changes, so it cannot carry into another
			// group.
			this.RemoveModifierSelection();
		}

		private bool GroupComplete(ModifierGroup group, bool checkVisited)
		{
			int itemCountForModifierGroup = OrderingUIHelper.GetModifierCountForAllModifierTypes(group, _workingOrderItem);

			int groupIndex = _groups.IndexOf(group);

			// A required group counts as incomplete until it has been shown once, unless bypass is
			// enabled.
			bool flowRequired = !_modifierBypassEnabled &&
								group.FlowRequired &&
								!_flow.Contains(group.Id);

			bool minCountForGroupIsSatisfied = itemCountForModifierGroup >= group.Minimum;
			// With maximum 0, any count satisfies this, so unlimited groups are complete once the
			// minimum is met.
			bool maxCountForGroupIsSatisfied = itemCountForModifierGroup >= group.Maximum;
			// When a group has been shown before, meeting the minimum is enough, so groups the
			// user has left are not shown again.
			bool groupHasBeenVisited = checkVisited && _visited.Contains(groupIndex);

			return !flowRequired && minCountForGroupIsSatisfied && (maxCountForGroupIsSatisfied || groupHasBeenVisited);

		}

		private bool GroupFulfilled(ModifierGroup group)
		{
			int itemCountForModifierGroup = OrderingUIHelper.GetModifierCountForAllModifierTypes(group, _workingOrderItem);

			return itemCountForModifierGroup >= group.Minimum;
		}

		private void Modifier_ButtonClick(object sender, EventArgs e)
		{
			// For a capped group, further picks are refused once it is complete. Not passing
			// visited keeps groups that are only at their minimum open.
			if (_currentGroup.Maximum != 0 && this.GroupComplete(_currentGroup, false))
			{
				// maximum has been reached for the group, so tell the user and return
				PosClientMessageBox.Show(UserMessages.NoMoreModifierSelectionsAllowed);

				this.RemoveModifierSelection();

				return;
			}

			if (_settings.Options.Ordering.ForceModifierCode && this.CurrentModifierCodeId == Pos.ModifierCode.Default.Id)
			{
				PosClientMessageBox.Show(UserMessages.SelectModifierCode);

				return;
			}

			var modifierCode = _settings.ModifierCodes.GetById(this.CurrentModifierCodeId);
			// Null when nothing has been picked since the last reset; the default code is resolved
			// without a lookup.
			var lastModifierCode = _lastModifier != null ? _lastModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : _settings.ModifierCodes.GetById(_lastModifier.ModifierCodeId) : null;

			if (modifierCode != null && modifierCode.Type == ModCodeType.Sub)
			{
				// A sub modifier is only accepted directly after a for modifier.
				if ((lastModifierCode != null && (lastModifierCode.Type != ModCodeType.For)) || lastModifierCode == null)
				{
					// in order to continue, for modifier must be selected
					PosClientMessageBox.Show(UserMessages.SelectSubModifier);

					return;
				}
			}

			// Once a for modifier is picked, only a sub modifier may follow it.
			if (modifierCode != null && modifierCode.Type != ModCodeType.Sub && lastModifierCode != null && lastModifierCode.Type == ModCodeType.For)
			{
				// in order to continue, for modifier must be selected
				PosClientMessageBox.Show(UserMessages.SelectForModifier);

				return;
			}

			// allow if weighted less than max
			if (_currentGroup.Maximum != 0 && ((Item)sender).ModifierWeight > 1 && (OrderingUIHelper.GetModifierCount(_currentGroup, _workingOrderItem) + ((Item)sender).ModifierWeight > _currentGroup.Maximum))
			{
				PosClientMessageBox.Show(UserMessages.ExceedingMaxModifier);
				return;
			}

			// The modifier is created before any clearing below, so it is built from the item as
			// it was before other modifiers were removed.
			var modifier
				= OrderingFunctionHelper.CreateOrderModifier(
					_order,
					_workingOrderItem,
					(Item)sender,
					1,
					this.CurrentModifierCodeId,
					_currentGroup.Id);

			// deselect the button if not sticky
			if (!_settings.Options.Ordering.UseStickyModifierCodes)
			{
				this.RemoveModifierSelection();
			}
			else
			{
				// update the control state
				foreach (object wrapper in this._uiPanel.UIControls)
				{
					if (wrapper is UserDefinedButtonControl control)
					{
						var viewModel = control.DataContext as Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel;
						var parameters = Pos.ModifierCodeParameters.FromXml(viewModel.ActionParameters);
						// Code id 0 is skipped so that no button is highlighted when no sticky
						// code is active.
						if (parameters.ModifierCodeId == this.CurrentModifierCodeId && this.CurrentModifierCodeId != 0)
						{
							viewModel.IsStickySelected = true;
						}
					}
				}
			}

			// This code checks for modifiers that have the "Remove Other Modifiers" flag checked for the main menu item id
			// It will then build a list of the modifiers that exist on the main menu item through all its includedmodifiers
			// plus any modifiers that are added automatically from the ingredient settings.
			// Once that is done, it will get a list of another other modifiers that are on the order and determine if they
			// exist in the existing modifiers list.  If they don't, then they are filtered out of the order.
			if (_workingOrderItem != null && ((Item)sender)?.ClearsAllOtherModifiers == true)
			{
				List<int> requiredModifierIds = new List<int>();
				_settings.Items.TryGetValue(_workingOrderItem.ItemId, out Item currentItem);
				if (currentItem != null)
				{
					if (currentItem.IncludedModifiers.Any(im => im.Plain))
					{
						// The order of items being processed by  plain/sub/for is important
						var plainModifierIds = currentItem.IncludedModifiers.Where(im => im.Plain).Select(im => im.ItemId).ToList();

						// convert modifiers to sub and for pairs - Use OrderItemModifiersHelper which is similar to
						// OrderingUIHelper.MakeForModifiers but it returns all items in one list as opposed to being split into Plain, Sub, and For lists
						var orderItemModifiersHelper = new OrderItemModifiersHelper(_settings, _order);
						var modifierSubAndForPairs = orderItemModifiersHelper.GetModifierSubAndForPairs(this._workingOrderItem.Modifiers, this._settings.ModifierCodes);

						// convert from sub and for pairs to only plain items, so we would be left with just a list of plain modifiers that we started with
						var singlePlainModifiers = orderItemModifiersHelper.GetModifierPairsWithOnePlainModifier(modifierSubAndForPairs);

						foreach (OrderItemModifier workingModifier in _workingOrderItem.Modifiers)
						{
							// A plain included modifier is kept only when it is not already
							// standing alone as a single plain entry after pairing.
							if (plainModifierIds.Contains(workingModifier.ItemId) && !singlePlainModifiers.Contains(workingModifier))
							{
								requiredModifierIds.Add(workingModifier.ItemId);
							}
						}
					}
					else if (((Item)sender)?.ModifierGroups != null)
					{
						if (currentItem?.ModifierGroups != null)
						{
							foreach (var itemGroup in currentItem.ModifierGroups.GroupBy(x => x.ModifierGroupId))
							{
								sbyte groupMinimum = _settings.ModifierGroups.GetById(itemGroup.Key).Minimum;
								// Only the first minimum-count included or auto-add entries are
								// considered, and of those only the auto-added ones are kept.
								// Included entries therefore fill minimum slots without being
								// kept.
								var autoAddedItems = currentItem.IncludedModifiers
									.Where(x => x.ModifierGroupId == itemGroup.Key && (x.IsIncluded || x.AutomaticallyAdd))
									.Take(groupMinimum)
									.ToList()
									.Where(x => x.AutomaticallyAdd)
									.Select(x => _settings.Items.GetById(x.ItemId));
								requiredModifierIds.AddRange(autoAddedItems.Select(x => x.Id));
							}
						}
					}
				}

				if (this._workingOrderItem.Modifiers != null)
				{
					// Cleaning the list of current order modifiers
					var validWorkingOrderModifiers = this._workingOrderItem.Modifiers
						.Where(x => requiredModifierIds.Contains(x.ItemId))
						.ToList();
					// Clearing and refilling keeps the same list instance, which the order list
					// control may still hold.
					this._workingOrderItem.Modifiers.Clear();
					this._workingOrderItem.Modifiers.AddRange(validWorkingOrderModifiers);
				}
			}

			this.AddModifierToOrder(modifier);
		}

		private void ModifierWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// attempt to auto select the modifierGroup if possible
			// only if the modifierGroup is a PickOne and has a single modifier available.
		
			if (_currentGroup != null)
			{
					var itemsAvailableForSelection = _settings.GetModifierGroupItems(_currentGroup);

					// Auto-select only for exactly-one groups with a single choice; this goes
					// through the normal click path with all its checks.
					if (_currentGroup.Minimum == 1 && _currentGroup.Maximum == 1)
					{
						if (itemsAvailableForSelection.Count == 1)
						{
							this.Modifier_ButtonClick(itemsAvailableForSelection[0], EventArgs.Empty);
						}
					}
				}

			// color STICKY or STICKYSET buttons
			foreach (object wrapper in _uiPanel.UIControls)
			{
				// only apply if the control viewmodel is one of the UserDefinedViewModel
				if (wrapper is UserDefinedButtonControl control)
				{
					var viewModel = ((Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel)control.DataContext);

					// if it's stickymodifier, setting IsSticky to true to color FOR button
					if (viewModel.ActionType == Pos.ButtonBehavior.StickyModifier)
					{
						viewModel.IsSticky = true;
					}
				}
			}
		}

		private bool NeedsFor()
		{
			if (_lastModifier != null)
			{
				var lastModifierCode = _lastModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : _settings.ModifierCodes.GetById(_lastModifier.ModifierCodeId);
				if (lastModifierCode != null && lastModifierCode.Type == ModCodeType.For)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///     Checks the incoming button and takes the appropriate action.
		/// </summary>
		/// <param name="button">Button pressed</param>
		protected internal override void OnButtonClick(PanelButton button)
		{
			switch (button.Behavior)
			{
				case ButtonBehavior.StickyModifier:
					// Pressing the active sticky code again turns it off and resets to the default
					// code.
					if (this.CurrentModifierCodeId == ModifierCodeParameters.FromXml(button.BehaviorParameters).ModifierCodeId)
					{
						// already selected
						this.RemoveModifierSelection();
					}
					else
					{
						if (_settings.Options.Ordering.UseStickyModifierCodes)
						{
							// Other sticky highlights are cleared first, so only the pressed
							// button shows as selected.
							this.RemoveModifierSelection();

							// update the control state
							foreach (object wrapper in _uiPanel.UIControls)
							{
								if (wrapper is UserDefinedButtonControl control)
								{
									Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel viewModel = control.DataContext as Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel;
									if (viewModel.Id == button.Id && viewModel.ActionType == Pos.ButtonBehavior.StickyModifier)
									{
										viewModel.IsStickySelected = true;
										break;
									}
								}
							}
						}

						this.CurrentModifierCodeId = ModifierCodeParameters.FromXml(button.BehaviorParameters).ModifierCodeId;
					}
					break;

				case ButtonBehavior.ModifyModifier:
					var modifiers = _orderList.GetSelectedItems();
					if (!modifiers.Any())
					{
						PosClientMessageBox.Show(UserMessages.SelectItemToModify);
						return;
					}

					if (modifiers.Count > 1)
					{
						PosClientMessageBox.Show(UserMessages.SelectOnlyOneItemToModify);
						return;
					}

					var modifierItem = _settings.Items.GetById(modifiers[0].ItemId);
					// A modifier can only be modified further when it has its own modifier flow
					// and groups.
					if (!_settings.ItemHasModifierFlow(modifierItem) || modifierItem.ModifierGroups.Count == 0)
					{
						PosClientMessageBox.Show(string.Format(UserMessages.NoModifiersAvailable, modifiers[0].Description));
						return;
					}

					// Matches by id, so the selected entry has to be on the working item.
					OrderItemModifier modifier = _workingOrderItem.Modifiers.First(m => m.Id == modifiers[0].Id);
					OrderItemBase parent = modifier;
					if (OrderingFunctionHelper.UpdateOrderModifier(_order, modifier, parent, modifierItem, out OrderItemModifier updatedModifier, this._allowDeferredModifiers))
					{
						// The old entry is removed before the updated one is added, so the
						// replacement and entry checks do not count it twice.
						var modifierPosition = _workingOrderItem.Modifiers.IndexOf(modifier);
						_workingOrderItem.Modifiers.Remove(modifier);
						this.AddModifierToOrder(updatedModifier); // update the selection
						if (updatedModifier == null || !_workingOrderItem.Modifiers.Contains(updatedModifier))
						{
							// the update was not accepted, so the original entry is put back
							_workingOrderItem.Modifiers.Insert(modifierPosition, modifier);
							_orderList.Update();
							_modifiers.UpdateButtonPrices(ShowPrice);
						}
					}

					break;
				default:
					this.RemoveModifierSelection();
					base.OnButtonClick(button);
					break;
			}
		}

		/// <summary>
		///     Deletes an order item
		/// </summary>
		protected internal override void OnDelete()
		{
			var modifiers = _orderList.GetSelectedItems();
			if (modifiers.Count == 0)
			{
				// When nothing is selected, the last modifier added is deleted. If there is none,
				// the final modifier on the item is deleted; an item without modifiers shows a
				// message instead.
				if (_lastModifier == null)
				{
					if (_orderList.CurrentItem.Modifiers.Count == 0)
					{
						PosClientMessageBox.Show(UserMessages.SelectModifiersToDelete);
						return;
					}

					_lastModifier = _orderList.CurrentItem.Modifiers.LastOrDefault();
				}
				modifiers.Add(_lastModifier);
				_lastModifier = null;
			}

			// Clears the last-modifier reference so a deleted for modifier no longer blocks the
			// flow.
			if (modifiers.Contains(_lastModifier))
			{
				_lastModifier = null;
			}

			// Items that cannot be removed are returned separately and are not reported.
			_workingOrderItem.Modifiers = OrderingFunctionHelper.RemoveOrderItemModifiers(_workingOrderItem, modifiers, _settings, out List<OrderItemModifier> itemsNotRemoved);
			_orderList.Update();
			_modifiers.UpdateButtonPrices(ShowPrice);
		}

		/// <summary>
		///     Checks Flow and closes the modifier window if done
		/// </summary>
		protected override void OnDone()
		{
			this.DoFlow(true);
		}

		private void OrderList_GotFocus(object sender, RoutedEventArgs e)
		{
			// Focusing the list clears the pending for/sub context, so list actions do not depend
			// on the previous pick.
			_lastModifier = null;
		}

		private void RemoveModifierSelection()
		{
			this.CurrentModifierCodeId = Pos.ModifierCode.Default.Id;

			// update the control state
			foreach (UserDefinedButtonControl control in _uiPanel.UIControls.OfType<UserDefinedButtonControl>())
			{
				Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel viewModel = control.DataContext as Pos.Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel;
				viewModel.IsStickySelected = false;
			}
		}

		private void ShowModifierGroup(int modifierGroupId)
		{
			// Throws if the id is not among this item's groups.
			var group = _groups.First(g => g.Id == modifierGroupId);
			int groupIndex = _groups.IndexOf(group);

			this.ShowModifiers(groupIndex);
		}

		private void ShowModifiers()
		{
			// detemrine if the employee is provided a bypass and start at the next unfulfilled flow group
			int groupIndex = -1;

			// handle bypass option - go through all unfulfilled groups and display group with the FlowRequired flag
			if (_modifierBypassEnabled)
			{
				for (int i = 0; i < _groups.Count; ++i)
				{
					if (!this.GroupComplete(_groups[i], false) && _groups[i].FlowRequired)
					{
						groupIndex = i;
						break;
					}
				}
			}

			// if we didn't bypass, display the first group (or the first flow required)
			if (groupIndex == -1)
			{
				for (int i = 0; i < _groups.Count; ++i)
				{
					if (this._groups[i].FlowRequired)
					{
						groupIndex = i; // the first will be the primary
						break;
					}
				}
			}

			if (groupIndex != -1)
			{
				this.ShowModifiers(groupIndex);
			}
			else if (this._groups.Count > 0)
			{
				this.ShowModifiers(0);
			}
		}

		private void ShowModifiers(int index)
		{
			var group = this._groups[index];

			this._group.SelectButton(index);

			this._currentGroup = group;
			this._currentGroupIndex = index;

			// Marks the group as shown, which is what lets required groups count as complete.
			this._flow.Add(group.Id);
			this._visited.Add(index);

			this._modifiersLabel.Text = this.GetPrompt(group);

			this._modifiers.SetModifierGroupAndDestinationIds(group.Id, _order.DestinationId);
			this._modifiers.UpdateButtonPrices(ShowPrice);
		}

		private bool ShowPrice()
		{
			// Prices appear once the count of picks in the current group reaches its free
			// allowance. For example, with 2 free, prices show after the second pick. Weights are
			// not counted here.
			return _workingOrderItem.Modifiers.Count(i => i.ModifierGroupId == _currentGroup.Id) >= _currentGroup.Free;
		}

		private void ShowUnfulfilledMessage()
		{
			var itemCountForModifierGroup = OrderingUIHelper.GetModifierCountForAllModifierTypes(_currentGroup, _workingOrderItem);

			var modifiersNeeded = _currentGroup.Minimum - itemCountForModifierGroup;
			if (modifiersNeeded > 0)
			{
				PosClientMessageBox.Show(
					string.Format(
						modifiersNeeded == 1
							? UserMessages.PleaseSelect_More_Modifier
							: UserMessages.PleaseSelect_More_Modifiers,
						modifiersNeeded,
						_currentGroup.DisplayName));
			}
		}

		#endregion
	}
}
#pragma warning restore 1591
