/*
 * These members of the ordering window carry out its ordering functions: modifying an entry,
 * naming an order or party, enrolling a loyalty customer, starting a new order, setting an item
 * note, switching the visible panels, and ordering an item by id or SKU. Most of them write their
 * outcome to _lastFunctionResult, so a caller can read it after a void call. The overloads that
 * take parameter text parse it with a *Parameters.FromXml call and then delegate to a typed
 * overload. Each function reads the current order or party, rejects bad states with a message box
 * and an early return, and sends changes through PosWindowsClient.ClientInterface, showing the
 * message of any ClientException. Opening panels can push the ids of the panels that were visible
 * onto a stack before they are replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Tasks;
using Pos.Windows.Service;

namespace Pos.Windows.Ordering
{
	 public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
	 {
			/// <summary>
			/// Runs a chain of checks on the current order and the selected entry before calling
			/// OrderingFunctionHelper.ModifyOrderItem. Success is recorded only after that call and
			/// the modifier-code reset below have both run.
			/// </summary>
			public void Modify()
			{
				// Failed is set first, so every early return below reports failure without setting
				// it again.
				_lastFunctionResult = FunctionResult.Failed;

				if (VerifyCurrentOrder() == false)
				{
					return;
				}

				if (OrderList == null)
				{
					// now should only happen when there are no orders or when an order is closed out AND a modify occurs before
					// another order is created or found.
					PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
					return;
				}

				// This method does no null test of its own on order; it relies on the two checks
				// above and dereferences order directly.
				Order order = OrderController.GetCurrent();

				//modify only allowed on open orders
				if (order.Closed == true)
				{
					PosClientMessageBox.Show(UserMessages.OrderedItemsCannotBeModified);
					return;
				}

				// modifies cannot be performed on an order with a payment.

				if (GetSelectedPayments().Length > 0)
				{
					PosClientMessageBox.Show(UserMessages.PaymentsCannotBeModified);
					return;
				}

				if (GetSelectedGiftCardItems().Count > 0)
				{
					PosClientMessageBox.Show(UserMessages.GiftCardsCannotBeModified);
					return;
				}

				// An entry that is missing, deleted, cleared or voided ends the function silently,
				// with no message.
				OrderItem workingItem = GetWorkingItem(TargetItemOptions.IncludeItemWhenModifierSelected);

				if (workingItem == null
					|| workingItem.Deleted
					|| workingItem.Cleared
					|| workingItem.Voided)
				{
					return;
				}

				// A sent entry can still be modified while IsEditing is true; otherwise it is
				// refused.
				if (workingItem.Sent && workingItem.IsEditing == false)
				{
					PosClientMessageBox.Show(UserMessages.CannotModifySentItems);
					return;
				}

				// The catalog item is looked up so that its ModifierGroups can be checked below.
				Pos.Item item = PosWindowsClient.ClientInterface.Items.GetById(workingItem.ItemId);

				if (item == null)
				{
					PosClientMessageBox.Show(UserMessages.ItemNotFound);
					return;
				}

				OrderItemModifiers modifiers = GetSelectedModifiers();

				// The first selected modifier's id becomes the default passed to ModifyOrderItem.
				// For example, selecting the modifier with Id 57 passes 57, and selecting no
				// modifier passes 0.
				int defaultModifierItemId = modifiers.Any() ? modifiers[0].Id : 0;

				if (modifiers.Count > 1)
				{
					//Only allows one modifier to be unchecked at a time when not showing check boxes...
					PosClientMessageBox.Show(UserMessages.PleaseSelectOnlyOneModifier);
					return;
				}

				// the user has selected a modifier
				if (modifiers.Count == 1)
				{
					// we have to find the order item the modifier belongs to
					workingItem = order.GetParentOrderItem(modifiers[0]);

					// When a modifier is selected, the target switches to that modifier's parent
					// entry, and the ModifierGroups check on the item looked up above is skipped.
					if (workingItem == null)
					{
						PosClientMessageBox.Show(UserMessages.ItemNotFound);
						return;
					}
				}

				else if (item.ModifierGroups.Count == 0)
				{
					// Reached only when no modifier is selected and the item has no modifier
					// groups to offer.
					PosClientMessageBox.Show(string.Format(UserMessages.NoModifiersAvailable, workingItem.Description));
					return;
				}

				try
				{
					// Only a true result updates _lastOrderItemId. A false result without an
					// exception still continues on to record Success.
					if (OrderingFunctionHelper.ModifyOrderItem(order, workingItem.Id, defaultModifierItemId, PosWindowsClient.ClientInterface.Options.Ordering.AllowDeferredModifiers))
					{
						_lastOrderItemId = workingItem.Id;
					}
				}
				catch (ClientException ce)
				{
					PosClientMessageBox.Show(ce.Message);
					return;
				}

				// With sticky modifier codes turned off, each modify returns the current code to
				// the configured default. It clears all sticky button selections, then re-marks
				// the buttons bound to the default code unless that default is
				// ModifierCode.Default.
				if (!Settings.Options.Ordering.UseStickyModifierCodes)
				{
					// Reset modifier code to default:
					_currentModifierCodeId = ClientInterface.Options.Ordering.DefaultModifierCodeId;
					ClearStickyModifierCodeButtonSelections();
					if (_currentModifierCodeId != Pos.ModifierCode.Default.Id)
					{
						foreach (UserDefinedButtonControl control in GetButtonsByModifierCodeId(_currentModifierCodeId))
						{
							IUserDefinedButtonViewModel vm = (IUserDefinedButtonViewModel) control.DataContext;
							vm.IsStickySelected = true;
						}
					}
				}

				_lastFunctionResult = FunctionResult.Success;
			}

			/// <summary>
			/// Prompts for an order name and returns true only once the name is stored. Each
			/// failure path sets Failed itself rather than setting it in advance.
			/// </summary>
			public bool NameOrder()
			{
				if (VerifyCurrentOrder() == false)
				{
					_lastFunctionResult = FunctionResult.Failed;
					return false;
				}

				Order order = OrderController.GetCurrent();

				if (order.Closed == true)
				{
					PosClientMessageBox.Show(UserMessages.CannotChangeNameOfClosedOrder);
					_lastFunctionResult = FunctionResult.Failed;
					return false;
				}

				// The prompt is preloaded with the current name. Both cancelling and submitting an
				// empty name count as failure.
				if (!OrderingFunctionHelper.GetKeyboardText(
						UserMessages.EnterOrderName,
						order.Name,
						20,
						true,
						UserMessages.EnterOrderNameOrCancel,
						false,
						out var value) ||
					string.IsNullOrEmpty(value))
				{
					_lastFunctionResult = FunctionResult.Failed;
					return false;
				}

				// MAKE SURE THIS ORDER NAME IS NOT ALREADY ON ANOTHER ORDER.

				int laneId = (order).LaneId;
				ClientInterface clientInterface = PosWindowsClient.ClientInterface;
				// Before anything is saved, the duplicate check receives this order's id, its lane
				// and the current employee id.
				if (((DataSet) clientInterface).IsOrderNameDuplicated(order.Id, value, laneId, clientInterface.CurrentEmployeeId))
				{
					PosClientMessageBox.Show(UserMessages.OrderAlreadyExists);
					_lastFunctionResult = FunctionResult.Failed;
					return false;
				}

				try
				{
					// The rename is stored before the kitchen is notified, so a ClientException
					// here keeps ExternalKitchenManager from receiving a name that was not saved.
					clientInterface.NameOrder(order.Id, value);
				}
				catch (ClientException ce)
				{
					PosClientMessageBox.Show(ce.Message);
					_lastFunctionResult = FunctionResult.Failed;
					return false;
				}

				ExternalKitchenManager.NameOrder(order, value);

				_lastFunctionResult = FunctionResult.Success;

				return true;
			}

			/// <summary>
			/// Passes empty parameter text, so the prompt defaults come from whatever
			/// NamePartyParameters.FromXml yields for it.
			/// </summary>
			private bool NameParty()
			{
				return NameParty(String.Empty);
			}

			public bool NameParty(string parametersText)
			{
				NamePartyParameters parms = NamePartyParameters.FromXml(parametersText);

				return NameParty(parms.DefaultValue, parms.UseNumericKeypad);
			}

			/// <summary>
			/// Renames the current party through a keypad or keyboard prompt. Failed is set at the
			/// start and is replaced with Success only after the name is stored and sent on.
			/// </summary>
			public bool NameParty(string defaultValue, bool useNumericKeypad)
			{
				StartInactivityTimer();

				_lastFunctionResult = FunctionResult.Failed;
				Party party = PartyController.GetCurrent();

				if (party == null)
				{
					PosClientMessageBox.Show(UserMessages.NoCurrentParty);
					return false;
				}
				if (party.Closed == true)
				{
					PosClientMessageBox.Show(UserMessages.CannotChangeNameOfClosedOrder);
					return false;
				}

				var clientInterface = PosWindowsClient.ClientInterface;
				string partyName = party.Name;
				// The party's existing name takes precedence; defaultValue only fills the prompt
				// when the party has no name yet.
				if (string.IsNullOrEmpty(partyName))
				{
					partyName = defaultValue;
				}

				bool result;
				string value = string.Empty;

				// The numeric path accepts whole numbers from 1 to 999 and does not preload
				// partyName, unlike the keyboard path below.
				if (useNumericKeypad)
				{
					NumericPadModal numeric = new NumericPadModal();
					numeric.Title = UserMessages.EnterOrderNumber;
					numeric.NumericPad.DecimalPrecision = 0;
					numeric.NumericPad.MinRange = 1;
					numeric.NumericPad.MaxRange = 999;

					var dialogResult = numeric.Show();

					if (dialogResult == true)
					{
						value = numeric.NumericPad.Value;
						result = true;
					}
					else
					{
						result = false;
					}
				}
				else
				{
					result = OrderingFunctionHelper.GetKeyboardText(
						UserMessages.EnterOrderNumber,
						partyName,
						20,
						true,
						UserMessages.EnterPartyNameOrCancel,
						false,
						out value);
				}

				// A cancelled prompt and an empty value both return false, with Failed already
				// recorded.
				if (result == false)
				{
					return false;
				}

				if (string.IsNullOrEmpty(value))
				{
					return false;
				}

				// MAKE SURE THIS PARTY NAME IS NOT ALREADY IN USE IN THE LANE.
				if (party.LaneId != 0)
				{
					var lane = clientInterface.Lanes.GetById(party.LaneId);

					if (lane.AllowDuplicateNames == false)
					{
						if (((DataSet) clientInterface).IsPartyNameDuplicated(party.Id, value, party.LaneId))
						{
							PosClientMessageBox.Show(UserMessages.PartyAlreadyExists);
							return false;
						}
					}
				}

				try
				{
					PosWindowsClient.ClientInterface.NameParty(party.Id, value);
				}
				catch (ClientException ce)
				{
					PosClientMessageBox.Show(ce.Message);
					return false;
				}

				// After the rename, the kitchen is told the new name against the party's first
				// open order.
				var firstOpenOrder = party.GetFirstOpenOrder();

				ExternalKitchenManager.NameOrder(firstOpenOrder, value);
				_lastFunctionResult = FunctionResult.Success;
				return true;
			}

			/// <summary>
			/// Enrolls a new loyalty customer. It may first require a card swipe and a check that
			/// the swiped card is not already assigned, then opens the new-customer window.
			/// </summary>
			public void NewCustomer()
			{
				StartInactivityTimer();

				_lastFunctionResult = FunctionResult.Failed;

				var clientInterface = PosWindowsClient.ClientInterface;
				// If LoyaltyService is null the left side is null, which never equals the
				// lower-cased provider name, so the function stops here.
				if (LoyaltyService?.LoyaltyProviderName != LoyaltyProvider.Syrator.ToString().ToLower())
				{
					PosClientMessageBox.Show(UserMessages.BehaviorOnlyValidWithSyratorLoyalty);
					return;
				}

				var order = OrderController.GetCurrent();
				// Only a training order blocks enrollment; having no current order at all is
				// allowed.
				if (order != null && order.Training)
				{
					PosClientMessageBox.Show(UserMessages.NoLoyaltyWhenTraining);
					return ;
				}

				bool isLoyaltyCard = false;
				var result = true;
				string cardNumber = string.Empty;

				// A card swipe is needed only when the provider options require one to create an
				// account. Otherwise cardNumber stays empty and isLoyaltyCard stays false.
				if (clientInterface.Options.Loyalty.ProviderOptions is SyratorLoyaltyOptions zalnenor && zalnenor.RequireSwipeToCreateAccount)
				{
					var enrollWindow = new EnrollNewCardWindow();
					enrollWindow.Owner = this;
					enrollWindow.IsLoyalty = true;

					result = enrollWindow.ShowDialog() == true;
					isLoyaltyCard = true;
					if (!result)
					{
						return;
					}

					cardNumber = enrollWindow.AccountNumber;

					// The lookup for an existing owner of the card runs only when there is a
					// data-center connection or the heartbeat is healthy. Without either,
					// enrollment continues unchecked.
					if (OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter || HeartbeatService.IsHealthy)
					{
						Customer customer = null;
						try
						{
							customer = CustomerService.GetByAccountNumber(cardNumber, true);
						}
						catch (ClientException ce)
						{
							PosClientMessageBox.Show(ce.Message);
							return;
						}

						if (customer != null)
						{
							PosClientMessageBox.Show(UserMessages.CardAssignedToAnotherCustomer);
							return;
						}
					}
				}

				// Success is recorded only when ShowNewCustomerWindow returns true; its out value
				// is discarded.
				if ((result)
					&& ShowNewCustomerWindow(
						cardNumber,
						isLoyaltyCard,
						out _))
				{
					_lastFunctionResult = FunctionResult.Success;
				}
			}

			public void NewOrder(string parametersText)
			{
				var suppressErrorMessage = NewOrderParameters.FromXml(parametersText).SuppressErrorMessage;
				NewOrder(suppressErrorMessage);
			}

			public bool NewOrder(bool supressErrorMessage,
									bool isLoggingIn = false)
			{

				// After a successful create, the order quantity is reset to 0 and the current
				// person to 1. This keeps values from the previous order from carrying over.
				if (OrderController.CreateNew(supressErrorMessage, isLoggingIn: isLoggingIn))
				{
					TryClaimingOnlyOrderConfirmationDisplay();

					//Reset quantity and person after new order created...
					OrderQuantity = 0;
					CurrentPerson = (sbyte)1;
					_lastFunctionResult = FunctionResult.Success;
					return true;
				}
				_lastFunctionResult = FunctionResult.Failed;
				return false;
			}

			/// <summary>
			/// These base versions only report the behavior as unsupported and leave
			/// _lastFunctionResult untouched. They are virtual so that a derived view can supply
			/// them.
			/// </summary>
			public virtual void NewTab()
			{
				ReportUnsupportedBehavior();
			}

			public virtual void NewTab(string parametersText)
			{
				ReportUnsupportedBehavior();
			}

			public virtual void NewTab(bool promptForName)
			{
				ReportUnsupportedBehavior();
			}

			public virtual void NewTable()
			{
				ReportUnsupportedBehavior();
			}

			public virtual void NextPerson()
			{
				ReportUnsupportedBehavior();
			}

			public void Note(string parametersText)
			{
				string note = NoteParameters.FromXml(parametersText).NoteText;
				Note2(note);
			}

			/// <summary>
			/// Uses the note passed in, or prompts for one when it is null or empty, then stores it
			/// on the selected entry of the open order.
			/// </summary>
			public void Note2(string note)
			{
				Order order = OrderController.GetCurrent();

				if (order == null || OrderList == null)
				{
					PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}

				if (order.Closed == true)
				{
					PosClientMessageBox.Show(UserMessages.CannotAddUpdateItemNoteOnClosedOrder);
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}

				// Unlike Modify, a sent entry is refused here even while it is being edited.
				OrderItem workingItem = GetWorkingItem(TargetItemOptions.None);

				if (workingItem == null)
				{
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}
				else if (workingItem.Sent)
				{
					PosClientMessageBox.Show(UserMessages.ItemSent);
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}

				// The prompt is preloaded with the entry's existing note and limited by
				// _maxMessageLength.
				if (string.IsNullOrEmpty(note))
				{
					if (OrderingFunctionHelper.GetKeyboardText($"{UserMessages.EnterSpecialMessage} {_maxMessageLength} {UserMessages.Characters}",
						workingItem.Note,
						_maxMessageLength,
						out note) == false)
					{
						_lastFunctionResult = FunctionResult.Failed;
						return;
					}
				}

				// An empty note still goes through when the entry already has a note, which
				// replaces that note with empty text. For example, an entry noted "no ice"
				// followed by an empty entry clears the note.
				if (string.IsNullOrWhiteSpace(workingItem.Note) && String.IsNullOrEmpty(note))
				{
					// item had no note before us, and there is no note to add now.
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}

				try
				{
					PosWindowsClient.ClientInterface.SetItemNote(order.Id, workingItem.Id, note);
				}
				catch (ClientException ce)
				{
					PosClientMessageBox.Show(ce.Message);
					_lastFunctionResult = FunctionResult.Failed;
					return;
				}

				_lastFunctionResult = FunctionResult.Success;

			}

			/// <summary>
			/// Returns without recording a result when VerifyScriptParameters rejects the text.
			/// This overload also refreshes the order-confirmation display buttons.
			/// </summary>
			public void OpenPanels(string parametersText)
			{
				if (!VerifyScriptParameters(parametersText))
				{
					return;
				}

				var panelIds = OpenPanelsParameters.FromXml(parametersText).PanelIds;
				OpenPanels(panelIds, false);
				UpdateOrderConfirmationDisplayButtons();
				_lastFunctionResult = FunctionResult.Success;
			}

			/// <summary>
			/// The argument must be exactly an object[] whose elements are boxed ints; any other
			/// element type makes Cast throw. For example, new object[] { 3, 7 } opens panels 3 and
			/// 7. This overload records no result and does not refresh the confirmation buttons.
			/// </summary>
			public void OpenPanels(object panelIds)
			{
				if (panelIds.GetType() != typeof(object[]))
				{
					throw new ArgumentException("Argument must be an array of integers");
				}

				var ids = new IdList(((object[]) panelIds).Cast<int>().ToList());
				OpenPanels(ids, false);
			}

			// Open a set of panels and stash the current set
			protected void OpenPanels(IdList panelIds, bool saveReturn)
			{
				// Without a loaded screen nothing happens, not even saving the currently visible
				// panels.
				if (_screen == null)
				{
					return;
				}

				// The visible panel ids are captured before any visibility changes, so the pushed
				// set is what the user was looking at.
				if (saveReturn)
				{
					IdList returnIds = new IdList();
					foreach(UIPanel uip in PanelContainer.Children)
					{
						if (uip.IsVisible)
						{
							returnIds.Add(uip.SourceControl.Id);
						}
					}

					_savedPanels.Push(returnIds);
				}

				// track the requested panels that are already loaded:
				List<int> foundPanels = new List<int>();

				// hide all existing panels and show only the ones we need:
				foreach (var child in PanelContainer.Children.OfType<UIPanel>().ToArray())
				{
					// Requested panels that are already loaded are shown and all others are
					// hidden. Every shown panel that contains a UIOrderList assigns OrderList, so
					// the last one in child order wins.
					if (panelIds.Contains(child.SourceControl.Id))
					{
						child.Show();
						foundPanels.Add(child.SourceControl.Id);

						// try to set our orderList from one of the contained controls:
						foreach (var controlChild in child.UIControls.OfType<FrameworkElement>().ToArray())
						{
							if ((controlChild as UIOrderList) != null)
							{
								OrderList = (controlChild as UIOrderList);
								break;
							}
						}
					}
					else
					{
						child.Hide();
					}
				}

				// This query runs lazily when the loop below starts, after foundPanels is
				// complete, and yields the requested ids that were not already loaded.
				IEnumerable<int> newPanelIds = panelIds.Where(p => !foundPanels.Contains(p));

				Order order = OrderController.GetCurrent();

				bool haveOrderList = false;

				foreach (int pId in newPanelIds)
				{
					Panel panel = PosWindowsClient.ClientInterface.Panels.GetById(pId);

					// An unknown id shows a message and ends the method. Any ids after it are not
					// processed, the indicator updates at the end are skipped, and panels already
					// added stay in place.
					if (panel == null)
					{
						PosClientMessageBox.Show(String.Format(Pos.Windows.Ordering.Resources.UserMessages.PanelIdNotValid, pId.ToString()));
						return;
					}

					// A panel is built only when the screen does not already hold that uid. It is
					// registered on the screen, created, added to the container, given its logical
					// tree, and then has its sticky buttons applied, in that order.
					if (_screen.GetPanelByUid(pId) == null)
					{
						_screen.AddPanel(panel);
						UIPanel newPanel = UIPanel.Create(panel, this, _screen.Id, _menu, order);
						PanelContainer.Children.Add(newPanel);
						newPanel.BuildLogicalTree();
						SetStickyButtons(newPanel);

						// try to set our orderList from one of the contained controls:
						if (haveOrderList == false)
						{
							foreach (var controlChild in newPanel.UIControls)
							{
								if ((controlChild as UIOrderList) != null)
								{
									OrderList = (controlChild as UIOrderList);
									haveOrderList = true;
									break;
								}
							}
						}
					}

				}

				if (haveOrderList)
				{
					UpdateOrder(false);
				}

				UpdateButtonIndicators();
				UpdateItemsQuantityAvailable();
			}

			/// <summary>
			/// Same as OpenPanels(string) but saves the return set, and it does not refresh the
			/// order-confirmation display buttons.
			/// </summary>
			public void OpenPanelsWithSavedReturn(string parametersText)
			{
				if (!VerifyScriptParameters(parametersText))
				{
					return;
				}

				var panelIds = OpenPanelsParameters.FromXml(parametersText).PanelIds;
				OpenPanels(panelIds, true);
				_lastFunctionResult = FunctionResult.Success;
			}

			public void OpenPanelsWithSavedReturn(object panelIds)
			{
				if (panelIds.GetType() != typeof(object[]))
				{
					throw new ArgumentException("Argument must be an array of integers");
				}

				var ids = new IdList(((object[]) panelIds).Cast<int>().ToList());
				OpenPanels(ids, true);
			}

			public virtual void OpenTable(int tableId)
			{
				ReportUnsupportedBehavior();
			}

			/// <summary>
			/// A button price is passed only when PriceMethod is Specific; otherwise null is
			/// passed. Success is written after the call, whatever the inner OrderItem recorded.
			/// </summary>
			public void OrderItem(string parametersText)
			{
				if (!VerifyScriptParameters(parametersText))
				{
					return;
				}

				OrderItemParameters parameters = OrderItemParameters.FromXml(parametersText);

				decimal? buttonPrice = default(decimal?);
				if (parameters.PriceMethod == ItemPriceMethod.Specific)
				{
					buttonPrice = parameters.Price;
				}

				OrderItem(parameters.ItemId, buttonPrice);
				_lastFunctionResult = FunctionResult.Success;
			}

			/// <summary>
			/// Orders the item with no menu item (id 0), no price override and no SKU, and returns
			/// the inner result.
			/// </summary>
			public bool OrderItemWithResult(int itemId)
			{
				return OrderItem(itemId, 0, null, null);
			}

			public void OrderItem(int itemId, decimal? buttonPrice = null)
			{
				OrderItem(itemId, 0, buttonPrice, null);
			}

			// Returns true if the item was added to the order.
			private bool OrderItem(int itemId, int menuItemId, decimal? buttonPrice = null, string sku = null, bool isSmartItem = false)
			{
				// Returns false for every rejection. It returns true when a kind-specific path
				// completes, except when the regular path's OrderItems call yields no entry id.
				_lastFunctionResult = FunctionResult.Failed;

				ClientInterface clientInterface = PosWindowsClient.ClientInterface;

				if (VerifyCurrentOrder() == false)
				{
					return false;
				}

				Order order = OrderController.GetCurrent();

				//Orders may only be modified while they are open
				if (order.Closed == true)
				{
					PosClientMessageBox.Show(UserMessages.ItemsCannotBeAddedToClosedOrder);
					return false;
				}

				// A future order whose CancelledTime is anything other than DateTime.MinValue is
				// treated as cancelled.
				if (order.FutureOrder != null
					&& order.FutureOrder.CancelledTime != DateTime.MinValue)
				{
					PosClientMessageBox.Show(UserMessages.CannotAddItemsToCancelledFutureOrder);

					return false;
				}

				// A round-up donation item must be active and may appear at most once among the
				// live entries, meaning those not cleared, deleted or voided.
				Charity chosenDonationItem = GetRoundUpCharity(itemId);

				if (chosenDonationItem != null)
				{
					// An inactive donation shows a message and stops the ordering.
					if (!chosenDonationItem.IsActive)
					{
						PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.RoundUpDonationNotActive);
						return false;
					}

					if (order.Entries.Items.Any(e => !e.Cleared && !e.Deleted && !e.Voided && e.ItemId == itemId))
					{
						PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.RoundUpDonationAlreadyAdded);

						return false;
					}
				}

				MenuItem menuItem = null;

				// A menuItemId of 0 means the item is not being ordered off a menu; the public
				// overloads always pass 0.
				if (menuItemId != 0)
				{
					//only set if we are ordering off of a menu.
					menuItem = clientInterface.MenuItems.GetById(menuItemId);

					if (menuItem == null)
					{
						PosClientMessageBox.Show(UserMessages.MenuItemNotFound);
						return false;
					}
				}

				// A button price must be no more than 999999.99 and have at most two decimal
				// places. For example, 12.345 has three places and 1000000 is too large, so both
				// are rejected.
				if (buttonPrice.HasValue)
				{
					// bail if someone has set an ridiculous price on an itembutton.
					if (buttonPrice.Value > 999999.99m)
					{
						PosClientMessageBox.Show(String.Format(UserMessages.ItemMaxPriceExceeded, 999999.99m.ToString("C")));
						return false;
					}

					if (MathHelper.GetPlaceCount(buttonPrice.Value) > 2)
					{
						PosClientMessageBox.Show(UserMessages.ItemMaxDecimalPlacesExceeded);
						return false;
					}
				}

				Pos.Item item = clientInterface.Items.GetById(itemId);

				bool bItemAdded = false;
				bool bOrderedNotAdded = false;

				//Get current order quantity...
				var itemQuantity = OrderController.OrderManager.CurrentQuantity != 0 ? OrderController.OrderManager.CurrentQuantity : (int)1;

				// Each ordered unit counts once for itself plus once per auto-add modifier. For
				// example, 3 units with 2 auto-add modifiers need (1 + 2) * 3 = 9 entries. A
				// CurrentQuantity of 0 counts as 1, and the message reports how many entries are
				// left.
				int sumOfOrderEntries = order.GetSumOfOrderEntries();
				int autoAddModifierAmount = order.GetCountOfAutoAddModifiers(Settings, item);
				int autoAddModifiers = (1 + autoAddModifierAmount) * itemQuantity;

				if (sumOfOrderEntries + autoAddModifiers > Define.MaxAllowedEntriesNumber)
				{
					PosClientMessageBox.Show(string.Format(UserMessages.CannotAddMoreItemThanMaxToOrder,
						(Define.MaxAllowedEntriesNumber - sumOfOrderEntries),
						Define.MaxAllowedEntriesNumber));
					return false;
				}

				// When CanItemBeOrdered refuses the item, this method returns false without
				// showing a message of its own.
				if (!OrderingFunctionHelper.CanItemBeOrdered(item))
				{
					return false;
				}

				// Comp cards, gift cards and prepaid items take their own paths. Only the regular
				// path sets bItemAdded, so the field reset, quantity refresh and surcharge
				// recalculation run only for regular items.
				if (item.IsCompCard)
				{
					if (order.Refund)
					{
						PosClientMessageBox.Show(UserMessages.PrepaidItemsCannotBeAddedToRefundOrders);
						return false;
					}
					OrderCompCard(item);
				}
				else if (item.IsGiftCard)
				{
					// Only issue and reload gift cards are refused on refund orders; any other
					// gift card type may be added.
					if ((item.GiftCardItemType == Pos.GiftCardItemType.Issue)
						|| item.GiftCardItemType == GiftCardItemType.Reload)
					{
						if (order.Refund)
						{
							PosClientMessageBox.Show(UserMessages.GiftCardIssueOrReloadCannotBeAddedToRefundOrder);
							return false;
						}
					}

					OrderGiftCard(item);
				}
				else if (item.IsPrepaidItem)
				{
					if (order.Refund)
					{
						PosClientMessageBox.Show(UserMessages.PrepaidItemsCannotBeAddedToRefundOrders);
						return false;
					}

					if (OrderQuantity == 0)
					{
						PosClientMessageBox.Show(UserMessages.CannotOrderZeroQuantity);
						return false;
					}

					short quantity;
					// default the quantity to 1 if the prepaid item type is time
					quantity = item.PrepaidItemType == PrepaidItemType.Time ? (short)1 : OrderQuantity;

					// The task runs synchronously, and its outcome does not change this method's
					// result.
					new AddPrepaidItemToOrderTask(
						this,
						order,
						item,
						sku,
						quantity,
						LoggerFactory.CreateLogger<AddPrepaidItemToOrderTask>()).Execute();
				}
				else
				{
					if (OrderQuantity == 0)
					{
						PosClientMessageBox.Show(UserMessages.CannotOrderZeroQuantity);
						return false;
					}

					int subId = 0;
					int subMenuItemId = 0;

					try
					{
						OrderItems orderedEntries = GetSelectedItemsForOrdering(
							order,
							itemId,
							out subId,
							out subMenuItemId,
							GetSelectedItems());
						
						// When the validation task reports substitutions, each one is processed,
						// and any failure returns false. Otherwise the item is ordered normally.
						if (OrderingTaskFactory.CreateValidateComboComponentSubstitutionTask(order,
								orderedEntries,
								itemId)
							.Execute(out var updated))
						{
							foreach (var selectionItem in updated)
							{
								if (!OrderingFunctionHelper.ProcessComboComponentSubstitution(itemId, selectionItem, order, CurrentPerson))
								{
									return false;
								}
							}
						}
						else
						{
							// The substitution id and its menu item id must be set together or not
							// at all. For example, subId 12 with subMenuItemId 0 becomes 0 and 0.
							if (subId != 0 && subMenuItemId == 0 || subId == 0 && subMenuItemId != 0)
							{
								subId = subMenuItemId = 0;
							}

							_lastOrderItemId = OrderingFunctionHelper.OrderItems(order, item, menuItem, OrderQuantity, CurrentPerson, subId,
								subMenuItemId, buttonPrice);

							// An id of zero or less means the call finished without adding an
							// entry. The method then returns false, yet still records Success and
							// runs the steps after an add.
							if (_lastOrderItemId <= 0)
							{
								bOrderedNotAdded = true;
							}
						}
					}
					catch (ClientException ce)
					{
						PosClientMessageBox.Show(ce.Message);
						return false;
					}
					bItemAdded = true;
				}

				if (bItemAdded)
				{
					ResetOrderItemFields();
					UpdateItemsQuantityAvailable();

					// If NonCashAdjustments exist, then recalculate values
					ResetNonCashAdjustmentSurcharge(order.Id);
				}

				// The item selection panel is added for every item kind that gets this far.
				AddItemSelectionPanelToScreen(item);

				_lastFunctionResult = FunctionResult.Success;

				if (bOrderedNotAdded)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// The keypad takes whole numbers of up to 20 digits with leading zeroes allowed.
			/// Cancelling returns without touching _lastFunctionResult.
			/// </summary>
			public void OrderItemBySKU()
			{
				NumericPadModal numeric = new NumericPadModal();
				numeric.Title = UserMessages.EnterSKU;
				numeric.NumericPad.DecimalPrecision = 0;
				numeric.NumericPad.MinRange = 0;
				numeric.NumericPad.MaxDigits = 20;
				numeric.NumericPad.IsAcceptLeadingZeroes = true;
				var result = numeric.Show();

				if (result == false)
				{
					return;
				}

				OrderItemBySKU(numeric.NumericPad.Value);
			}

			/// <summary>
			/// Empty text falls back to PromptForSKU. Success is recorded once an item is found,
			/// even when OrderItemWithResult then returns false.
			/// </summary>
			public void OrderItemBySKU(string parametersText)
			{
				_lastFunctionResult = FunctionResult.Failed;
				if (String.IsNullOrEmpty(parametersText))
				{
					parametersText = PromptForSKU();
					if (String.IsNullOrEmpty(parametersText))
					{
						return;
					}
				}

				if (!TryGetItemBySKU(Settings, parametersText, out Item item))
				{
					return;
				}

				if (item == null)
				{
					PosClientMessageBox.Show(UserMessages.ItemNotFound);
					return;
				}

				OrderItemWithResult(item.Id);
				_lastFunctionResult = FunctionResult.Success;
			}
	 }
}
