using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Pos.Client;
using Syrator.Hardware;
using Pos.Windows.Exceptions;
using Pos.Windows;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Service;
using Pos.Settings;
using Payment.Common;
using System.Windows;
using Syrator.Credit;
using Pos.Geocoding;
using Pos.PrepaidItems;
using Syrator.Integration.Settings;
using Pos.Windows.Ordering.Resources;
using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;

namespace Pos.Windows.Ordering
{
	/// <summary>
	/// This class contains methods used for UI validation in the POS Client.
	/// </summary>
	public class OrderingUIHelper : IOrderingUIHelper
	{
		/// <summary>
		/// Sixty seconds. An in-motion reading only raises a prompt after the scale has kept moving
		/// this long; before that the read is retried silently.
		/// </summary>
		private const int ScaleInMotionTimeoutMilliseconds = 60000;

		/// <summary>
		/// Gets the singleton instance of <see cref="OrderingUIHelper"/>.
		/// </summary>
		public static IOrderingUIHelper Instance { get; }

		/// <summary>
		/// Initializes the <see cref="OrderingUIHelper"/> class.
		/// </summary>
		static OrderingUIHelper()
		{
			// Created once by the static constructor, so the static CheckLocalPrinter overloads
			// always route through this one instance.
			Instance = new OrderingUIHelper();
		}

		/// <summary>
		/// Like ValidationMessageHelper.AllItemModifiersHaveBeenSelected, but it displays a dialog to the user if incomplete.
		/// </summary>
		/// <remarks>
		/// Note: There is a duplicate of this in UpdateOrderItemViewModel that displays its own message if a group is not completed.
		/// This depends on the UI and only gets used if modifiers are edited.
		/// Either way a message is displayed with DirectModifiersCommand if the order is not completed in the UI.
		/// </remarks>
		public static bool AllItemModifiersHaveBeenSelected(List<ModifierGroup> groups, Pos.State.Ordering.OrderItemBase workingOrderItem)
		{
			// Stops at the first incomplete group, so at most one "please select" message is shown
			// per call, even when several groups are short. An empty list returns true.
			foreach (ModifierGroup group in groups)
			{
				if (!GroupComplete(group, workingOrderItem))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validate if the order is editable.
		/// </summary>
		/// <param name="order">The order to check.</param>
		/// <returns>True if the order can be edited otherwise false.</returns>
		public static bool CanModifyOrder(Pos.State.Order order)
		{
			// True here means the employee is in training, because VerifyEmployeeIsNotTraining
			// returns false for a training employee. A training employee may only touch training
			// orders, and a non-training job may not touch training orders.
			bool canEnterTraining = !OrderingFunctionHelper.VerifyEmployeeIsNotTraining(PosWindowsClient.ClientInterface.CurrentEmployeeId, false);
			if (canEnterTraining && !order.Training)
			{
				PosClientMessageBox.Show(UserMessages.OperationNotAllowedInTrainingMode, MessageBoxButtonType.Ok);
				return false;
			}
			if (order.Training && !canEnterTraining)
			{
				var locationsState = PosWindowsClient.ClientInterface.CurrentEmployeeState;
				var settings = PosWindowsClient.ClientInterface.Settings;
				var job = settings.Jobs.GetById(locationsState.CurrentJob.JobId);
				PosClientMessageBox.Show(string.Format(UserMessages.JobCannotModifyTrainingOrders, job.Name), MessageBoxButtonType.Ok);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Check if the local printer exists. If not warn the user accordingly.
		/// </summary>
		/// <returns>True if the printer exists otherwise false.</returns>
		bool IOrderingUIHelper.CheckLocalPrinter()
		{
			return ((IOrderingUIHelper)this).CheckLocalPrinter(false);
		}

		/// <summary>
		/// Check if the local printer exists. If not warn the user accordingly.
		/// </summary>
		/// <returns>True if the printer exists otherwise false.</returns>
		bool IOrderingUIHelper.CheckLocalPrinter(bool suppressErrorMessages)
		{
			return PrinterHelper.Instance.CheckLocalPrinter(suppressErrorMessages);
		}

		/// <summary>
		/// Check if the local printer exists. If not warn the user accordingly.
		/// </summary>
		/// <returns>True if the printer exists otherwise false.</returns>
		public static bool CheckLocalPrinter()
		{
			return CheckLocalPrinter(false);
		}

		/// <summary>
		/// Check if the local printer exists. If not warn the user accordingly.
		/// </summary>
		/// <param name="suppressErrorMessages">If true error messages should be suppressed.</param>
		/// <returns>True if printer is able to print otherwise false.</returns>
		public static bool CheckLocalPrinter(bool suppressErrorMessages)
		{
			return Instance.CheckLocalPrinter(suppressErrorMessages);
		}

		/// <summary>
		/// Returns an empty collection, never null, when there is no customer, stored credit cards
		/// are disabled for a credit card tender, the lookup throws a ClientException, or no
		/// customer comes back. CardType.Unknown matches any card type.
		/// </summary>
		public static CustomerPayments GetCardsOnFile(Guid customerId, TenderType tenderType, CardType cardType = CardType.Unknown)
		{
			CustomerPayments cardsOnFile = new CustomerPayments();

			CreditCardOptionsSettings creditCardOptionSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true).GetCreditCardOptionSettings<CreditCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);

			// if there is a customer on the order
			if (customerId != Guid.Empty)
			{
				// if not trying to get stored credit cards or stored credit cards are enabled
				if (tenderType != TenderType.CreditCard || creditCardOptionSettings.EnableStoredCreditCards)
				{
					Customer customer = null;
					try
					{
						// get the customer from the customer service
						customer = CustomerService.GetById(customerId, true, true);
					}
					catch (ClientException)
					{
						// error getting the customer
					}

					// if the customer was retrieved (online and found)
					if (customer != null)
					{
						// add the matching payments of the customer
						cardsOnFile.AddRange(customer.Payments.Where(i => i.TenderType == tenderType && (cardType == CardType.Unknown || i.CardType == cardType)));
					}
				}
			}

			return cardsOnFile;
		}

		/// <summary>
		/// Gets the last order to return to in stack manager mode.
		/// </summary>
		/// <returns>The last order to return to.</returns>
		public static Pos.State.Order GetLastOrder()
		{
			Pos.State.Order order = OrderController.LastOrder;

			if (order == null)
			{
				PosClientMessageBox.Show(UserMessages.NoLastOrder);
			}

			return order;
		}

		/// <summary>
		/// Gets the modifier count of a given modifier group for an item.
		/// </summary>
		/// <param name="group"> Modifier group to get count for </param>
		/// <param name="workingOrderItem"> Order item in which we need to get modifier count</param>
		/// <returns></returns>
		public static int GetModifierCount(ModifierGroup group, Pos.State.Ordering.OrderItemBase workingOrderItem)
		{
			return PosWindowsClient.ClientInterface.CalculateModifiersCount(workingOrderItem, group.Id);
		}

		/// <summary>
		/// Gets the modifier count of a given modifier group for an item for all modifier types. (ie. No code modifiers and modifers that have includedModifier flag)
		/// </summary>
		/// <param name="group"> Modifier group to get count for </param>
		/// <param name="workingOrderItem"> Order item in which we need to get modifier count</param>
		/// <returns></returns>
		public static int GetModifierCountForAllModifierTypes(ModifierGroup group, Pos.State.Ordering.OrderItemBase workingOrderItem)
		{
			// Adds included modifiers that are not already selected to the selected count. They
			// are counted only if they belong to this group, are not selected with the no code
			// type, are marked included and are not added automatically. If any selected modifier
			// clears all other modifiers and the item has plain included modifiers, only the plain
			// ones are counted and the method returns early.
			var modifierSelectedAmount = GetModifierCount(group, workingOrderItem);

			ILocationSettings settings = PosWindowsClient.ClientInterface.Settings;

			List<int> modifierIdsWithNoCode = PosWindowsClient.ClientInterface.GetItemModifiersByCodeGroup(workingOrderItem.Modifiers, ModCodeType.No, group.Id).Select(m => m.ItemId).ToList();
			Item selectedModifierItem = settings.Items.GetById(workingOrderItem.ItemId);

			// A lookup that finds no item yields null, and the null check treats it as not
			// clearing.
			if (workingOrderItem.Modifiers.Any(x => settings.Items.GetById(x.ItemId)?.ClearsAllOtherModifiers == true))
			{
				if (selectedModifierItem.IncludedModifiers.Any(im => im.Plain))
				{
					modifierSelectedAmount += selectedModifierItem.IncludedModifiers.Count(i => i.Plain
						&& i.ModifierGroupId == group.Id
						&& !modifierIdsWithNoCode.Contains(i.ItemId)
						&& i.IsIncluded
						&& !i.AutomaticallyAdd);
					return modifierSelectedAmount;
				}
			}
			modifierSelectedAmount += selectedModifierItem.IncludedModifiers.Count(i => i.ModifierGroupId == group.Id
				&& !modifierIdsWithNoCode.Contains(i.ItemId)
				&& i.IsIncluded
				&& !i.AutomaticallyAdd);

			return modifierSelectedAmount;
		}

		/// <summary>
		/// Gets the weight of an item with a scale.  It keeps trying until
		/// the user cancels or chooses manual enter.
		/// </summary>
		/// <param name="weight">Reference to the weight to update.</param>
		/// <returns>Result of getting the scale weight.</returns>
		public static GetScaleWeightResult GetScaleWeight(out decimal weight)
		{
			// Times only the in-motion case. It is never restarted, so once 60 seconds have
			// passed, every later in-motion reading prompts straight away.
			Stopwatch scaleInMotionStopwatch = new Stopwatch();
			scaleInMotionStopwatch.Start();

			// Loops until a nonzero weight is read or the user picks Manual or Cancel. Retry, or
			// any other dialog result, goes round again.
			while (true)
			{
				string extraMessage = null;
				try
				{
					weight = ScaleManager.GetWeight();
					// A zero reading counts as an empty scale and prompts the user; it is not
					// returned as a success.
					if (weight == 0M)
					{
						extraMessage = UserMessages.NothingOnScale;
					}
					else
					{
						return GetScaleWeightResult.Success;
					}
				}
				catch (NotAtCenterOfZeroException)
				{
					extraMessage = UserMessages.ScaleNotAtZero;
				}
				catch (OverCapacityException)
				{
					extraMessage = UserMessages.ScaleOverCapacity;
				}
				catch (OutsideZeroCaptureRangeException)
				{
					extraMessage = UserMessages.ScaleOutsideZero;
				}
				catch (ScaleCommunicationException)
				{
					extraMessage = UserMessages.ScaleCommunicationError;
				}
				catch (ScaleInMotionException)
				{
					// we'll pop up an error message if we've timed out
					if (scaleInMotionStopwatch.ElapsedMilliseconds >= ScaleInMotionTimeoutMilliseconds)
					{
						extraMessage = UserMessages.ScaleInMotion;
					}
				}
				catch (UnderZeroException)
				{
					extraMessage = UserMessages.ScaleUnderZero;
				}

				// if we should show a message
				if (extraMessage != null)
				{
					// The buttons are relabelled over YesNoCancel: Yes means Manual, No means
					// Cancel, and Cancel means Retry.
					List<string> buttonContent = new List<string>() { UserMessages.Retry, UserMessages.Manual, UserMessages.Cancel };
					// Every prompt ends with the reset-scale text appended.
					extraMessage += UserMessages.ResetScale;
					MessageBoxResult result = PosClientMessageBox.Show(extraMessage, MessageBoxButtonType.YesNoCancel, buttonContent);

					if (result == MessageBoxResult.Yes)
					{
						weight = 0;
						return GetScaleWeightResult.Manual;
					}
					if (result == MessageBoxResult.No)
					{
						break;
					}
				}
			}

			weight = 0;
			return GetScaleWeightResult.Abort;
		}

		private static bool GroupComplete(ModifierGroup group, Pos.State.Ordering.OrderItemBase workingOrderItem)
		{
			// A minimum of zero makes the group optional, and no count is taken.
			if (group.Minimum == 0)
			{
				return true; // nothing required in this group
			}

			var modifierSelectedAmount = GetModifierCountForAllModifierTypes(group, workingOrderItem);

			// Are there enough selected?
			if (modifierSelectedAmount >= group.Minimum)
			{
				return true;
			}

			// Modifiers are required, so 
			// Minimum is not-met, so display a message about how many more are needed
			var modifierStillNeeded = group.Minimum - modifierSelectedAmount;

			// Only the final word changes between singular and plural. For example, a minimum of 3
			// with 1 selected gives "Please select 2 more <group> modifiers".
			string messagePart = modifierStillNeeded == 1
				? string.Format("{0} {1} {2} {3} {4}", UserMessages.PleaseSelect, modifierStillNeeded, UserMessages.More, group.DisplayName, UserMessages.Modifier)
				: string.Format("{0} {1} {2} {3} {4}", UserMessages.PleaseSelect, modifierStillNeeded, UserMessages.More, group.DisplayName, UserMessages.Modifiers);

			PosClientMessageBox.Show(messagePart);

			return false;
		}

		/// <summary>
		/// Checks if a credit card is a loyalty card.
		/// </summary>
		/// <param name="track1Data">Track 1 card data.</param>
		/// <param name="track2Data">Track 2 card data.</param>
		/// <param name="cardNumber">Card number of the loyalty card.</param>
		/// <param name="expirationDate">Expiration date on the card.</param>
		/// <param name="cardholderName">Name on the card.</param>
		/// <returns>TRUE if the card is a loyalty card.</returns>
		public static bool ParseLoyaltyCardData(string track1Data, string track2Data, out string cardNumber, out string expirationDate, out string cardholderName)
		{
			if (!CardHelper.ParseTrackData(track1Data, track2Data, out cardNumber, out expirationDate, out cardholderName))
			{
				return false;
			}

			// When the parsed number is under 5 characters, the raw track 2 text is used instead,
			// with its '=', ';' and '?' characters removed.
			if (cardNumber.Length < 5 && !String.IsNullOrEmpty(track2Data))
			{
				cardNumber = track2Data.Replace("=", string.Empty).Replace(";", string.Empty).Replace("?", string.Empty);
			}

			return !string.IsNullOrWhiteSpace(cardNumber);
		}

		public static bool PrintOrderCreditDrafts(Pos.State.Order order, bool suppressErrorMessage)
		{
			if (!CheckLocalPrinter())
			{
				return false;
			}

			int count = 0;
			// Prints only credit card payments that are not deleted and whose tender requires
			// authorization. Payments whose tender is not found are skipped.
			foreach (var payment in order.Payments.OfType<State.Ordering.CreditCardPayment>().Where(p => !p.Deleted))
			{
				var tender = PosWindowsClient.ClientInterface.Tenders.GetById(payment.TenderId);
				if (tender != null && tender.RequiresAuthorization)
				{
					OrderingPrintHelper.PrintDraft(order, payment.Id, false);
					count++;
				}
			}

			// When suppressErrorMessage is set, finding no printable payments still returns true.
			if (count == 0 && !suppressErrorMessage)
			{
				PosClientMessageBox.Show(UserMessages.NoPaymentsFound);
				return false;
			}

			return true;
		}

		internal static bool ValidateCurrentOrderCanBeModified()
		{
			// If there is no current order to verify, this returns false before reading the
			// current order.
			if (!OrderingMainView.Instance.VerifyCurrentOrder(false))
			{
				return false;
			}

			Pos.State.Order order = OrderController.GetCurrent();

			if (order.Closed)
			{
				PosClientMessageBox.Show(UserMessages.CannotModifyClosedOrder);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Verifies the current order can receive payments.
		/// </summary>
		/// <returns>TRUE if payments can be applied to it.</returns>
		public static bool ValidateCurrentOrderCanReceivePayment()
		{
			// A closed order is checked before a refund order, so a closed refund shows the
			// closed-order message.
			if (!OrderingMainView.Instance.VerifyCurrentOrder(false))
			{
				return false;
			}

			Pos.State.Order order = OrderController.GetCurrent();
			if (order.Closed)
			{
				PosClientMessageBox.Show(UserMessages.CannotApplyPaymentToClosedOrder);
				return false;
			}
			else if (order.Refund)
			{
				PosClientMessageBox.Show(UserMessages.CannotApplyPaymentToRefundOrder);
				return false;
			}

			return true;
		}
	}
}
