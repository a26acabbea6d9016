/*
 * Runs the ordering window's order functions for the current order: taking a deposit on a future
 * order, setting the order's destination (with delivery address and phone selection and
 * postal-code or zone checks), and applying a discount after a chain of eligibility checks. The
 * string overloads check the script parameters, parse the XML into typed values and pass them to
 * the typed overloads. Each typed path first confirms a current order through VerifyCurrentOrder
 * and only then reads it from OrderController.GetCurrent. The outcome goes into the shared
 * _lastFunctionResult field. Fail is recorded on the early exits that set it, and Success only
 * once the whole path finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Service;
using Pos.Exceptions;
using Pos.GeoCoding;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Windows.Ordering
{
	public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
	{
		public void Deposit()
		{
			// Fail is set up front, so each later early return, including the message-box exits
			// below, leaves the function marked as failed.
			_lastFunctionResult = FunctionResult.Fail;

			var ci = PosWindowsClient.ClientInterface;

			if (!VerifyCurrentOrder(false))
			{
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			var order = OrderController.GetCurrent();

			// Verify that the current order is a future order
			if (!order.IsFutureOrder)
			{
				PosClientMessageBox.Show(UserMessages.ApplyDepositToFutureOrders);
				return;
			}

			// Verify that the current order is not closed
			if (order.Closed)
			{
				PosClientMessageBox.Show(UserMessages.ApplyDepositToClosedOrder);
				return;
			}

			// Make sure there's a deposit tender configured before proceeding
			var depositTender = ci.Settings.Tenders.Values.Where(t => t.CardType == Syrator.Credit.CardType.FutureOrderDeposit)
				.FirstOrDefault();

			if (!OrderingFunctionHelper.ValidateTender(depositTender))
			{
				return;
			}

			// Training orders keep till number 0 and skip the till lookup and the cash-job check.
			var tillNumber = 0;
			if (!order.Training)
			{
				Till till;
				// The till is looked up for the current employee only; if none can be resolved the
				// function stops with Fail still recorded.
				if (!ClientInterface.TryGetTillForTender(EmployeeTillOptions.CurrentOnly, order, out till, 0, true))
				{
					return;
				}

				tillNumber = till.Number;

				// Verify that the job can process non-cash transactions, if cash tender is selected
				var job = ci.CurrentEmployeeCurrentJob;
				// The cash restriction is checked only for table-service jobs and only when the
				// deposit tender is a cash tender.
				if (job.IsTableService && depositTender.Type == TenderType.Cash)
				{
					if (job.NoCashTransactions)
					{
						PosClientMessageBox.Show(UserMessages.YourCurrentJob + " (" + job.Name + ") " + UserMessages.CannotProcessCashTransactions);
						return;
					}
				}
			}

			// call the void function that will handle all processing
			var status = CreditCardService?.Deposit(order, depositTender, tillNumber);
			// The null-conditional call gives a null status when CreditCardService is null, so the
			// result stays Fail; otherwise the returned bool maps to Success or Fail.
			if (status.HasValue)
			{
				_lastFunctionResult = status.Value ? FunctionResult.Success : FunctionResult.Fail;
			}
		}

		/// <summary>
		/// Parses the XML parameters into a destination id and the unsent-items flag, then hands
		/// both to the private overload. If the parameters are rejected it returns without touching
		/// _lastFunctionResult.
		/// </summary>
		public void Destination(string parametersText)
		{
			if (!VerifyScriptParameters(parametersText))
			{
				return;
			}

			var parameters = DestinationParameters.FromXml(parametersText);

			var destinationId = parameters.DestinationId;
			var promptIfUnsentItems = parameters.PromptIfUnsentItems;

			Destination(destinationId, promptIfUnsentItems);
		}

		/// <summary>
		/// Calls the private overload without the unsent-items prompt, so a 0 id always opens the
		/// destination chooser.
		/// </summary>
		public void Destination(int destinationId)
		{
			Destination(destinationId, false);
		}

		/// <summary>
		/// Checks and applies a destination change. Id 0 asks the user to pick one. Delivery
		/// destinations also collect and check an address and phone number before the destination
		/// and delivery details are sent to the client interface and the external kitchen.
		/// </summary>
		private void Destination(int destinationId, bool promptIfUnsentItems)
		{
			_lastFunctionResult = FunctionResult.Fail;

			var ci = PosWindowsClient.ClientInterface;

			if (!VerifyCurrentOrder(false))
			{
				return;
			}

			var order = OrderController.GetCurrent();

			// Verify that the current order is not closed
			if (order.Closed)
			{
				PosClientMessageBox.Show(UserMessages.DestinationSetWithClosedOrderError);
				return;
			}

			if (destinationId == 0)
			{
				// With promptIfUnsentItems set, the chooser only appears when the order has unsent
				// items; otherwise the call counts as a success and changes nothing.
				if (promptIfUnsentItems && !order.HasUnsentItems(50.0160M))
				{
					_lastFunctionResult = FunctionResult.Success;
					return;
				}

				var choices = new ButtonChooserDlg
				{
					ShowOKButton = false,
					Title = UserMessages.DestinationSelectButtonTitle
				};

				var buttonChoices = new List<ButtonChoice>();
				foreach (var activeDestination in ci.Settings.Destinations.Values.ToList().Where(x => !x.IsDeleted && x.Active))
				{
					buttonChoices.Add(new ButtonChoice { Label = activeDestination.Name, Tag = activeDestination.Id });
				}

				choices.ButtonChoices.AddRange(buttonChoices.OrderBy(x => x.Label));

				if (choices.Show() && choices.SelectedItem != null && choices.SelectedItem is int)
				{
					destinationId = (int)choices.SelectedItem;
				}

				if (destinationId == 0)
				{
					return;
				}
			}

			var destination = ci.Settings.Destinations.GetById(destinationId);
			if (!IsValidDestination(destination))
			{
				PosClientMessageBox.Show(UserMessages.DestinationInvalidError);
				return;
			}

			CustomerAddress orderCustomerAddress = null;
			CustomerPhoneNumber orderCustomerPhoneNumber = null;
			GeoCoordinate orderCustomerAddressCoordinates = null;

			// Verify customer information is provided for delivery orders.
			if (destination.IsDelivery)
			{
				Customer customer = null;
				// A customer record is loaded only when the order has a customer id. Otherwise the
				// selection dialog gets a null customer and relies on any address already on the
				// order.
				if (order.CustomerId != Guid.Empty)
				{
					try
					{
						customer = CustomerService.GetById(order.CustomerId, true, true);
					}
					catch (ClientException ex)
					{
						PosClientMessageBox.Show(ex.Message);
						return;
					}
				}

				// Determine and verify the customer address
				if (order.Delivery != null)
				{
					// An existing delivery address and phone are passed to the dialog as the
					// starting selection.
					orderCustomerAddress = order.Delivery.Address;
					orderCustomerPhoneNumber = order.Delivery.PhoneNumber;
				}

				var addressPhoneSelection = new AddressPhoneSelectionDialog(customer, orderCustomerAddress, orderCustomerPhoneNumber)
				{
					Owner = this
				};

				// ShowDialog returns a nullable bool, so only an explicit false cancels; a null
				// result goes on to the selection.
				if (addressPhoneSelection.ShowDialog() == false)
				{
					return;
				}

				orderCustomerAddress = addressPhoneSelection.SelectedAddress;
				orderCustomerPhoneNumber = addressPhoneSelection.SelectedPhoneNumber;
				orderCustomerAddressCoordinates = OrderingClient.Instance.GeocodingProvider.GetAddressCoordinates(orderCustomerAddress);

				// A postal code outside the destination's list does not block the change outright;
				// the user can accept it with Yes.
				if (destination.LimitByPostalCode && !destination.ValidPostalCodes.Contains(orderCustomerAddress.PostalCode))
				{
					if (PosClientMessageBox.Show(UserMessages.DeliveryPostalCodeNotValid, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
					{
						return;
					}
				}

				// The zone check runs inside a try so that a GeoCodeException from it becomes a
				// separate prompt. That prompt can also be overridden with Yes.
				if (destination.LimitByDeliveryZone)
				{
					try
					{
						if (!GeoCoordinateHelper.IsCoordinateInZones(orderCustomerAddressCoordinates, destination.ValidDeliveryZones))
						{
							if (PosClientMessageBox.Show(UserMessages.DeliveryAddressNotInZone, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
							{
								return;
							}
						}
					}
					catch (GeoCodeException)
					{
						if (PosClientMessageBox.Show(UserMessages.DeliveryAddressNotFound, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
						{
							return;
						}
					}
				}
			}

			// Check if the destination has changed
			if (destinationId != order.DestinationId)
			{
				// If the job has a specific destination then it can only be that destination
				var job = ci.CurrentEmployeeCurrentJob;
				// A job limited to one destination (non-zero LimitedDestinationId) rejects any
				// other id; 0 means the job has no limit.
				if (job.LimitedDestinationId != 0 && destinationId != job.LimitedDestinationId)
				{
					PosClientMessageBox.Show(string.Format(UserMessages.DestinationSpecificToJobError_WithParameter_Destination, destination.Name));
					return;
				}

				try
				{
					//call client interface
					PosWindowsClient.ClientInterface.SetOrderDestination(order.Id, destinationId);
				}
				catch (ClientException ex)
				{
					PosClientMessageBox.Show(ex.Message);
					return;
				}

				//Resolve surcharges on order and remove surcharge if needed
				var removeOldSurchargeIds = new IdList();
				
				// Surcharges not valid for the new destination are gathered first and then removed
				// in a single RemoveSurcharges call, which is skipped when nothing needs removing.
				foreach (var orderSurcharge in order.Surcharges)
				{
					var surcharge = ci.Settings.Surcharges.GetById(orderSurcharge.SurchargeId);
					if (!surcharge.IsDestinationValid(destinationId))
					{
						removeOldSurchargeIds.Add(orderSurcharge.Id);
					}
				}

				if (removeOldSurchargeIds.Count != 0)
				{
					ci.RemoveSurcharges(order.Id, removeOldSurchargeIds);
				}
			}

			// Delivery details are sent even when the destination did not change, so running the
			// function again updates the address and phone.
			if (destination.IsDelivery)
			{
				try
				{
					// A missing address or phone is sent as id 0 together with the null object.
					var orderCustomerAddressId = orderCustomerAddress?.Id ?? 0;
					var orderCustomerPhoneId = orderCustomerPhoneNumber?.Id ?? 0;

					ci.SetDeliveryOrder(order.Id, orderCustomerAddressId, orderCustomerAddress, orderCustomerAddressCoordinates, orderCustomerPhoneId, orderCustomerPhoneNumber);
				}
				catch (ClientException ex)
				{
					PosClientMessageBox.Show(ex.Message);
					return;
				}
			}
            // The external kitchen is told about the destination using the short form of the order
            // id, and only after every client-interface step above has succeeded.
            ExternalKitchenManager.SetOrderDestination(OrderIdHelper.GetShort(order.Id), destination);
			_lastFunctionResult = FunctionResult.Success;
		}

		/// <summary>
		/// Processes an order discount.
		/// </summary>
		public void Discount(string parametersText)
		{
			// Rejected parameters return early without setting _lastFunctionResult; valid ones are
			// reduced to a discount id.
			if (!VerifyScriptParameters(parametersText))
			{
				return;
			}

			var parameters = DiscountParameters.FromXml(parametersText);
			var discountId = parameters.DiscountId;

			Discount(discountId);
		}

		/// <summary>
		/// Checks the order, the combos, the till and the closed state. It then picks or looks up a
		/// discount, refuses employee and loyalty discounts here, and passes the rest to the
		/// protected overload with no employee and DiscountSource.Other.
		/// </summary>
		public void Discount(int discountId)
		{
			// If not a valid current order or all combos are not fulfilled
			if (!VerifyCurrentOrder(false) || !VerifyAllCombosAreFulfilled(true))
			{
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// Check if the current employee has a cash drawer assigned (Only prompt if this is a cash drawer job).
			var employeeState = ClientInterface.CurrentEmployeeState;
			// A missing employee state or job falls back to int.MinValue as the lookup id. If no
			// job is found the permission counts as false, so a till assignment is then required.
			if (!(Settings.Jobs.GetById(employeeState?.CurrentJob?.JobId ?? int.MinValue)?.CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment ?? false) &&
				!OrderingFunctionHelper.VerifyEmployeeTill(EmployeeTillOptions.CurrentOnly))
			{
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			var order = OrderController.GetCurrent();

			// Verify that the current order is not closed
			if (order.Closed)
			{
				PosClientMessageBox.Show(UserMessages.CannotApplyDiscountToClosedOrder);
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// No discount specified, ask the user to choose one
			if (discountId == 0)
			{
				var choices = new ButtonChooserDlg
				{
					ShowOKButton = false,
					Title = UserMessages.SelectDiscount
				};

				// The chooser lists non-deleted, active, non-employee discounts, each tagged with
				// its id.
				foreach (var discount in Settings.Discounts.Values)
				{
					if (!discount.IsDeleted && discount.Active && !discount.IsEmployeeDiscount)
					{
						var discountChoice = new ButtonChoice { Label = discount.Name, Tag = discount.Id };
						choices.ButtonChoices.Add(discountChoice);
					}
				}

				if (choices.Show() && choices.SelectedItem != null && choices.SelectedItem is int)
				{
					discountId = (int)choices.SelectedItem;
				}
				
				if (discountId == 0)
				{
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}
			}

			var targetDisc = Settings.Discounts.GetById(discountId);
			// An unknown id is not rejected here; the protected overload reports it as
			// DiscountNotValid.
			if (targetDisc != null)
			{
				if (targetDisc.IsEmployeeDiscount)
				{
					PosClientMessageBox.Show(UserMessages.UseEmployeeDiscount);
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}

				if (targetDisc.IsLoyaltyDiscount)
				{
					PosClientMessageBox.Show(UserMessages.CannotApplyLoyaltyDiscount);
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}
			}

			this.Discount(order, discountId, 0, DiscountSource.Other);
		}

		/// <summary>
		/// Runs the discount eligibility rules in order and stops at the first failure with a
		/// message and Fail. It then applies the discount through OrderingFunctionHelper with a
		/// zero amount and the ids of the chosen items, and resets the non-cash adjustment
		/// surcharge.
		/// </summary>
		protected void Discount(Order order, int discountId, int forEmployeeId, DiscountSource source)
		{
			var ci = PosWindowsClient.ClientInterface;

			var discount = ci.Settings.Discounts.GetById(discountId);
			if (discount == null)
			{
				PosClientMessageBox.Show(UserMessages.DiscountNotValid);
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// Verify that the discount is NOT deleted
			if (discount.IsDeleted)
			{
				PosClientMessageBox.Show(UserMessages.DiscountDeleted);
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// Verify that the discount allows prior discounts on the order.
			if (!discount.AllowPriorDiscounts && order.Discounts.Count > 0)
			{
				PosClientMessageBox.Show(string.Format(UserMessages.DiscountDoesNotAllowPriorDiscounts, discount.Name));
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// Verify that the discounts do not conflict
			var existingDiscountIds = order.Discounts.Select(x => x.DiscountId);
			// Any existing discount that forbids later discounts blocks the new one; ids with no
			// matching definition in settings are skipped.
			foreach (var existingDiscountId in existingDiscountIds)
			{
				var existingDiscount = ci.Settings.Discounts.GetById(existingDiscountId);
				if (existingDiscount != null && !existingDiscount.AllowLaterDiscounts)
				{
					PosClientMessageBox.Show(string.Format(UserMessages.DiscountDoesNotAllowLaterDiscounts, discount.Name, existingDiscount.Name));
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}
			}

			// Verify that the promotions and discount do not conflict
			var existingPromotionIds = order.Promotions.Where(x => !x.Deleted).Select(x => x.PromotionId);
			foreach (var existingPromoId in existingPromotionIds)
			{
				var existingPromotion = ci.Settings.Promotions.GetById(existingPromoId);
				if (existingPromotion != null && !existingPromotion.AllowLaterOrderReductions)
				{
					PosClientMessageBox.Show(string.Format(UserMessages.PromotionDoesNotAllowLaterReductions, discount.Name, existingPromotion.Name));
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}
			}

			// Verify that item groups selected for the discount are configured in the system.
			if (discount.UseItemGroupFilter)
			{
				// Every eligible item group must exist in settings, even ones that no order item
				// uses.
				foreach (var itemGroupId in discount.EligibleItemGroupIds)
				{
					var itemGroup = ci.Settings.ItemGroups.GetById(itemGroupId);
					if (itemGroup == null)
					{
						PosClientMessageBox.Show(UserMessages.DiscountConfiguredForInvalidItemGroup);
						_lastFunctionResult = FunctionResult.Fail;
						return;
					}
				}
			}

			// Verify that the discount has not already exceeded the maximum allowed uses
			if (!discount.IsLoyaltyDiscount && discount.EnforceMaximumPerOrder && order.Discounts.GetCountOfDiscount(discountId) >= discount.MaximumPerOrder)
			{
				PosClientMessageBox.Show(string.Format(UserMessages.AllowedPerOrder, discount.MaximumPerOrder.ToString(), discount.Name));
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}

			// Check Granularity
			var itemIds = new IdList();
			if (discount.Granularity == DiscountGranularity.Item)
			{
				// Item-level discounts use the current selection in the order view rather than the
				// whole order.
				var entries = GetSelectedEntries();
				if (entries.Count == 0)
				{
					PosClientMessageBox.Show(UserMessages.SelectItemToDiscount);
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}

				// Check that no more than 1 item selected for new price discounts
				if (discount.Type == DiscountType.NewPrice && entries.Count() > 1)
				{
					PosClientMessageBox.Show(string.Format(UserMessages.SelectOneItemForDiscount, discount.Name));
					_lastFunctionResult = FunctionResult.Fail;
					return;
				}

				//Verify all items are valid to receive the discount prior to processing
				foreach (var entry in entries)
				{
					// Only entries of type Item are checked and collected into itemIds; any other
					// selected entry type is skipped without a message.
					if (entry.Type == OrderEntryType.Item)
					{
						var orderItem = ((OrderItem)entry);

						//Check that a another eligible item discount has not already been applied to this entry
						if (!discount.DiscountedItemsEligible && orderItem.Discounts.Count > 0)
						{
							foreach (var itemDiscount in orderItem.Discounts)
							{
								var customDiscount = ci.Settings.Discounts.GetById(itemDiscount.DiscountId);
								if (customDiscount != null && customDiscount.Granularity == DiscountGranularity.Item)
								{
									PosClientMessageBox.Show(string.Format(UserMessages.AlreadyReducedByDiscount, orderItem.Description, customDiscount.Name));
									_lastFunctionResult = FunctionResult.Fail;
									return;
								}
							}
						}

						if (discount.UseItemGroupFilter && !DiscountHelper.IsItemValidForDiscount(discount, orderItem.ItemId, Settings))
						{
							PosClientMessageBox.Show(string.Format(UserMessages.SomeItemsNotEligibleForDiscount, discount.Name));
							_lastFunctionResult = FunctionResult.Fail;
							return;
						}

						if (discount.UseItemFilter && orderItem.ItemId != discount.EligibleItemId)
						{
							PosClientMessageBox.Show(string.Format(UserMessages.SomeItemsNotEligibleForDiscount, discount.Name));
							_lastFunctionResult = FunctionResult.Fail;
							return;
						}

						//Verify that the item price is higher than the new price of the discount
						if (discount.Type == DiscountType.NewPrice && orderItem.Price < discount.NewPrice)
						{
							PosClientMessageBox.Show(string.Format(UserMessages.CannotApplyNewPriceDiscount, orderItem.Price.ToString("C"), discount.NewPrice.ToString("C")));
							_lastFunctionResult = FunctionResult.Fail;
							return;
						}

						itemIds.Add(orderItem.Id);
					}
				}
			}

			// Order Discount
			else
			{
				// Verify that at least one item on the order qualifies for a filtered order level discount.
				if (discount.UseItemGroupFilter || discount.UseItemFilter)
				{
					// A filtered order-level discount needs at least one qualifying item; either
					// filter can set the flag, and itemIds stays empty for order-level discounts.
					var validItemExists = false;

					if (discount.UseItemGroupFilter)
					{
						foreach (var orderItem in order.Entries.Items)
						{
							if (DiscountHelper.IsItemValidForDiscount(discount, orderItem.ItemId, Settings))
							{
								validItemExists = true;
								break;
							}
						}
					}

					if (discount.UseItemFilter)
					{
						foreach (var orderItem in order.Entries.Items)
						{
							var item = ci.Settings.Items.GetById(orderItem.ItemId);
							if (item.Id == discount.EligibleItemId)
							{
								validItemExists = true;
								break;
							}
						}
					}

					if (!validItemExists)
					{
						PosClientMessageBox.Show(string.Format(UserMessages.NoItemsQualifyForDiscount, discount.Name));
						_lastFunctionResult = FunctionResult.Fail;
						return;
					}
				}
			}

			try
			{
				// ClientException from applying is shown to the user and recorded as Fail, and the
				// surcharge reset is then skipped.
				OrderingFunctionHelper.ApplyDiscount(order, discount, 0.0m, itemIds, forEmployeeId, source);
			}
			catch (ClientException ex)
			{
				PosClientMessageBox.Show(ex.Message);
				_lastFunctionResult = FunctionResult.Fail;
				return;
			}
			// The non-cash adjustment surcharge is reset only after the discount was applied
			// successfully.
			ResetNonCashAdjustmentSurcharge(order.Id);
			_lastFunctionResult = FunctionResult.Success;
		}

		/// <summary>
		/// Virtual, so a derived window can supply clock-in/out; here it only reports the behavior
		/// as unsupported.
		/// </summary>
		protected virtual void DynamicClockInOut()
		{
			ReportUnsupportedBehavior();
		}

		private void DynamicComponentItem(string parametersText)
		{
			// The modifier-behavior check runs before the parameters are even checked, so an
			// unsupported setup stops without parsing. Valid parameters then pass the component
			// and component-item positions to the typed overload.
			if (DisplayErrorForUnsupportedModifierBehavior())
			{
				return;
			}

			if (!VerifyScriptParameters(parametersText))
			{
				return;
			}

			var parameters = DynamicComponentItemParameters.FromXml(parametersText);
			this.DynamicComponentItem(parameters.ComponentPosition, parameters.ComponentItemPosition);
		}
	}
}
