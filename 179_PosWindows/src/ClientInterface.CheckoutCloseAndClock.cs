/*
 * Turns POS user actions into request objects and sends each to PosService with a 60000 timeout
 * argument, mostly inside ExceptionProtect. Some actions first run a validator against Settings
 * and State, and nothing is sent unless Execute returns normally. Others then call
 * WaitForStateChange with a predicate over a local object (till, order, employee state) captured
 * before the call, so the caller blocks until the server's update reaches that object. Reads of
 * shared collections that decide whether to send happen under LockObject, while the request itself
 * is sent outside the lock. A few helpers only read local state or map pay-at-table vendor data
 * onto local tender and card types.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Windows;
using Syrator;
using Syrator.Credit;
using Syrator.FeatureFlags;
using Syrator.InStore.Logging;
using Syrator.InStoreFrontendService.Contracts;
using Syrator.UpgradeService.Client;
using InStoreFrontendService.Client;
using Newtonsoft.Json;
using Pos.Clients;
using Pos.Extensions;
using Pos.InStoreClientService.Message;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows.Interfaces;
using Pos.Windows.Notifications;
using Pos.Windows.Resources;
using Syrator.TableService.Dto.PayAtTable.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;
using Pos.Client;
using Pos.PrepaidItems;

namespace Pos.Windows
{
	public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
	{
		#region User Actions
		/// <summary>
		/// Only an employee whose current job has no lane (LaneId 0) changes a terminal's lane on
		/// the server; any other employee gets a session-only override and no request is sent.
		/// </summary>
		public void ChangeLane(int targetTerminalId, int laneId)
		{
			if (CurrentEmployeeCurrentJob.LaneId == 0)
			{
				// The as cast yields null for a missing id or a terminal that is not an
				// OrderingTerminal, and the wait below then succeeds at once.
				var terminal = Terminals.GetById(targetTerminalId) as OrderingTerminal;
				var request = new ChangeLaneRequest(targetTerminalId, laneId);
				ExceptionProtect(() =>
				{
					PosService.ChangeLane(request, 60000);
				});

				WaitForStateChange(() =>
				{
					if (terminal != null)
					{
						return terminal.LaneId == laneId;
					}

					return true;
				}, $"{nameof(ChangeLane)} [TerminalId:{targetTerminalId}, LaneId:{laneId}]");
			}
			else
			{
				// Stored locally only; nothing here waits or talks to PosService.
				_sessionLaneIdOverride = laneId;
			}
		}

		/// <summary>
		/// Fire-and-forget pattern: the request is built outside ExceptionProtect and there is no
		/// wait, so the caller returns before local state shows the change.
		/// </summary>
		public void ChangeLoadBalanceOverride(int kitchenQueueId, int loadBalanceOverrideId, bool hasEndTime)
		{
			var request = new ChangeLoadBalanceOverrideRequest(kitchenQueueId, loadBalanceOverrideId, hasEndTime);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ChangeLoadBalanceOverride(r, 60000), request);
			});
		}

		public void ChangeOrderLane(int laneId, long orderId)
		{
			var request = new ChangeOrderLaneRequest(laneId, orderId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ChangeOrderLane(r, 60000), request);
			});
		}

		public void ChargeHouseAccount(string accountNumber, decimal amount, long orderId, int paymentId)
		{
			// The request is stamped with the BusinessDate current at call time, not a date
			// supplied by the caller.
			var request = new ChargeHouseAccountRequest(accountNumber, orderId, paymentId, amount, BusinessDate);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ChargeHouseAccount(r, 60000), request);
			});
		}

		public bool CheckJournalEntryForUnprocessedEvents()
		{
			var request = new CheckJournalEntryForUnprocessedEventsRequest(base.BusinessDate);
			CheckJournalEntryForUnprocessedEventsReply reply = null;
			ExceptionProtect(() =>
			{
				reply = MakeRequest<CheckJournalEntryForUnprocessedEventsRequest, CheckJournalEntryForUnprocessedEventsReply>(r => PosService.CheckJournalEntryForUnprocessedEvents(r, 60000), request);
			});
			// If the request fails inside ExceptionProtect, reply stays null and false is returned.
			return reply?.HasUnprocessedEvents ?? false;
		}

		/// <summary>
		/// The validator runs before the till lookup and request; if Execute throws, nothing is
		/// sent and the caller sees the exception.
		/// </summary>
		public void Checkout(int employeeId, int tillNumber, decimal declaredCash, decimal overShort, int approverEmployeeId, bool printReport, CheckoutType checkoutType, bool endOfDayTriggered = false)
		{
			new CheckoutValidator(CurrentTerminalId, employeeId, tillNumber, declaredCash, overShort, approverEmployeeId, checkoutType, endOfDayTriggered, Settings, State).Execute();

			// A tillNumber of 0 means no till, so till stays null and the wait predicate returns
			// true immediately. The Till object is fetched before sending so the predicate watches
			// the same instance the server update modifies.
			Till till = tillNumber == default ? null : State.Tills.GetByNumber(tillNumber);
			var request = new CheckoutRequest(employeeId, tillNumber, declaredCash, overShort, approverEmployeeId, printReport, checkoutType, endOfDayTriggered);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.Checkout(r, 60000), request);
			});

			WaitForStateChange(() =>
			{
				return till?.CheckedOut ?? true;
			}, $"{nameof(Checkout)} [EmployeeId:{employeeId}, TillNumber:{tillNumber}]");
		}

		public void ClearItemNote(long orderId, int orderItemId)
		{
			var request = new ClearItemNoteRequest(orderId, orderItemId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ClearItemNote(r, 60000), request);
			});
		}

		public void ClearOrder(long orderId)
		{
			ExceptionProtect(() =>
			{
				bool doRequest;
				// The decision is made under the lock, but the request below is sent after the
				// lock is released.
				lock (LockObject)
				{
					Order order = GetOpenOrder(orderId);
					// && binds tighter than ||, so this reads (order exists and has unsent items)
					// or (end of day is running and the order has sent items). For example, an
					// order whose items were all sent is cleared only while end of day runs.
					doRequest = order != null && order.HasUnsentItems(50.0160m) || (State.EndOfDayRunning && order.HasSentItems());
				}

				if (doRequest)
				{
					var request = new ClearOrderRequest(orderId);
					MakeRequest(r => PosService.ClearOrder(r, 60000), request);
				}
			});
		}

		public void ClearOrderAdditionalData(long orderId, string key)
		{
			// Blank or whitespace keys return at once, with no logging.
			if (string.IsNullOrWhiteSpace(key))
			{
				return;
			}

			Order order;
			lock (LockObject)
			{
				order = Orders.GetById(orderId);
				// If the order or the named entry is absent there is nothing to clear, so it logs
				// why and returns without a request.
				if (order?.AdditionalData?.FirstOrDefault(x => x.Name == key) == null)
				{
					LogDiagnostic($"Nothing to do in {nameof(ClientInterface)}.{nameof(ClearOrderAdditionalData)}\n" +
						$"Order Is null?: {order == null}\n" +
						$"AdditionalData is null?: {order?.AdditionalData == null}");
					return;
				}
			}

			// Not wrapped in ExceptionProtect here, so any exception from
			// ModifyOrderAdditionalData reaches the caller.
			this.ModifyOrderAdditionalData(
				ModifyOrderAdditionalDataRequest.ModificationType.Clear,
				orderId,
				key,
				null);

			// The predicate reads the same order instance fetched under the lock and waits until
			// no entry with this name is left.
			WaitForStateChange(() =>
			{
				return order.AdditionalData.FirstOrDefault(x => x.Name == key) == null;
			}, $"{nameof(ClearOrderAdditionalData)} [{nameof(orderId)}:{orderId}, {nameof(key)}:{key}]");
		}


		public void ClearSelectedItems(long orderId, IdList orderItemIds)
		{
			ExceptionProtect(() =>
			{
				bool doRequest = false;
				lock (LockObject)
				{
					// Items are cleared only for an order that GetOpenOrder still finds; otherwise
					// the call does nothing.
					doRequest = GetOpenOrder(orderId) != null;
				}

				if (doRequest)
				{
					var request = new ClearSelectedItemsRequest(orderId, orderItemIds);
					MakeRequest(r => PosService.ClearSelectedItems(r, 60000), request);
				}
			});
		}

		/// <summary>
		/// Shows a message and returns Byte.MinValue (0) when nobody is signed in; otherwise
		/// delegates to the overload with the current employee id.
		/// </summary>
		public byte ClockIn(int jobId)
		{
			if (CurrentEmployee == null)
			{
				PosClientMessageBox.Show(UserMessages.NoCurrentEmployee);
				return Byte.MinValue;
			}

			return ClockIn(CurrentEmployeeId, jobId);
		}

		public void ClockOut(int employeeId, decimal declaredTips, bool endOfDayTriggered = false)
		{
			// Captured before the request so the wait can observe this instance's CurrentJob being
			// cleared.
			EmployeeState employeeState = State.GetEmployeeState(employeeId);

			var request = new ClockOutRequest(employeeId, declaredTips, endOfDayTriggered);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ClockOut(r, 60000), request);
			});

			WaitForStateChange(() =>
			{
				return employeeState.CurrentJob == null;
			}, $"{nameof(ClockOut)} [EmployeeId:{employeeId}, DeclaredTips:{declaredTips}]");

			// Reset only after the wait returns, i.e. after clock-out has shown up locally.
			OrderListToggled = false;
		}

		public void CloseOrder(
			int invokedByEmployeeId,
			long orderId,
			int tillNumberUsedByEmployeeClosingOrder,
			int approvingEmployeeId,
			NameValuePairs orderAdditionalData,
			IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges,
			bool wasLoyaltyProcessed,
			bool endOfDayTriggered = false)
		{
			// The order's Change is read from local state before validation, so the order must
			// already be in State.Orders.
			var order = this.State.Orders.GetById(orderId);

			new CloseOrderValidator(orderId,
				invokedByEmployeeId,
				approvingEmployeeId,
				_currentTerminalId,
				order.Change,
				orderItemAdditionalDataChanges,
				this.Settings,
				this.State,
				tillNumberUsedByEmployeeClosingOrder,
				endOfDayTriggered).Execute();

			ExceptionProtect(() =>
			{
				var request = new CloseOrderRequest(
					orderId,
					tillNumberUsedByEmployeeClosingOrder,
					approvingEmployeeId,
					orderAdditionalData,
					orderItemAdditionalDataChanges,
					wasLoyaltyProcessed,
					endOfDayTriggered);
				
				// The request constructor has no employee parameter, so the invoking employee is
				// set on the request inside the lambda just before sending.
				MakeRequest(r => 
				{ 
					r.EmployeeId = invokedByEmployeeId; 
					PosService.CloseOrder(r, 60000);
				}, request);
			});

			// Blocks until the server's update marks the same order object as closed.
			WaitForStateChange(() =>
			{
				return order.Closed;
			}, $"{nameof(CloseOrder)} [OrderId:{orderId}, InvokedByEmployeeId:{invokedByEmployeeId}]");
		}

		public void CloseStation(int stationId)
		{
			// Wraps the single id so both entry points share one request path.
			var stationIds = new IdList { stationId };
			CloseStations(stationIds);
		}

		public void CloseStations(IdList stationIds)
		{
			var request = new CloseStationsRequest(stationIds);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.CloseStations(r, 60000), request);
			});
		}

		public void CloseTable(int tableId)
		{
			ExceptionProtect(() =>
			{
				var request = new CloseTableRequest(tableId);
				MakeRequest(r => PosService.CloseTable(r, 60000), request);
			});
		}

		public void CombineOrders(long destinationOrderId, long sourceOrderId)
		{
			var request = new CombineOrdersRequest(destinationOrderId, sourceOrderId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.CombineOrders(r, 60000), request);
			});
		}

		public void CombineSplitOrderItem(long orderId, IdList orderItemIds, byte denominator, short splitItemId)
		{
			new CombineSplitOrderItemValidator(CurrentTerminalId, CurrentEmployeeId, orderId, orderItemIds, denominator, splitItemId, this, this).Execute();

			var request = new CombineSplitOrderItemRequest(orderId: orderId, orderItemIds: orderItemIds, denominator: denominator, splitItemId: splitItemId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.CombineSplitOrderItem(r, 60000), request);
			});
		}

		public void ContactParty(long partyId, string message)
		{
			var request = new ContactPartyRequest(partyId, message);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ContactParty(r, 60000), request);
			});
		}

		/// <summary>
		/// Only BraraVo with TransactionDetailData yields a card type; every other vendor or data
		/// shape returns Unspecified with an empty code.
		/// </summary>
		public CardType ConvertFromTableServiceCardTypeCode(PayAtTableType vendor, TenderType tender, object externalTransactionData, out string outCardTypeCode)
		{
			outCardTypeCode = string.Empty;
			if (vendor == PayAtTableType.BraraVo)
			{
				if (externalTransactionData == null || !(externalTransactionData is TransactionDetailData))
				{
					return CardType.Unspecified;
				}

				var finalResponse = externalTransactionData as TransactionDetailData;
				// For credit, gift and debit tenders the vendor code is copied out even when its
				// table has no entry. The name the table gives is then resolved by
				// GetCardTypeByName, so a code whose table name is "MasterCard" yields
				// CardType.MasterCard after lowercasing. Other tenders leave the code empty.
				switch (tender)
				{
					case TenderType.CreditCard:
						{
							outCardTypeCode = finalResponse.CardType;
							if (Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.CreditCardCodeToNames.ContainsKey(finalResponse.CardType))
							{
								return GetCardTypeByName(Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.CreditCardCodeToNames[finalResponse.CardType]);
							}

							break;
						}
					case TenderType.GiftCard:
						{
							outCardTypeCode = finalResponse.CardType;
							if (Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.GiftCardCodeToNames.ContainsKey(finalResponse.CardType))
							{
								return GetCardTypeByName(Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.GiftCardCodeToNames[finalResponse.CardType]);
							}

							break;
						}
					case TenderType.Debit:
						{
							outCardTypeCode = finalResponse.CardType;
							if (Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.DebitCardCodeToNames.ContainsKey(finalResponse.CardType))
							{
								return GetCardTypeByName(Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.DebitCardCodeToNames[finalResponse.CardType]);
							}

							break;
						}
				}
			}

			return CardType.Unspecified;
		}

		/// <summary>
		/// Maps only the three card tenders; the vendor's DebitCard becomes local Debit, and any
		/// other value becomes None.
		/// </summary>
		public TenderType ConvertFromTableServiceTenderType(Syrator.TableService.Dto.PayAtTable.Enums.TenderType tender)
		{
			switch (tender)
			{
				case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.CreditCard:
					return TenderType.CreditCard;
				case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.GiftCard:
					return TenderType.GiftCard;
				case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.DebitCard:
					return TenderType.Debit;
			}

			return TenderType.None;
		}

		public void DeleteDeposits(IdList depositIds)
		{
			var request = new DeleteDepositsRequest(depositIds);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.DeleteDeposits(r, 60000), request);
			});
		}

		public void DeleteShift(int shiftEmployeeId, Guid shiftId, int reasonId)
		{
			var request = new DeleteShiftRequest(shiftEmployeeId, shiftId, reasonId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.DeleteShift(r, 60000), request);
			});
		}

		public bool DoSettingsAllowForDeferredModifiers(Options locationSettingsOptions)
		{
			return locationSettingsOptions.Ordering.AllowDeferredModifiers;
		}

		public void EditCheckout(int tillNumber, decimal declaredCash)
		{
			var request = new EditCheckoutRequest(declaredCash, tillNumber);

			// Assigned inside the protected block and read by the wait predicate below.
			Till till = null;
			ExceptionProtect(() =>
			{
				lock (LockObject)
				{
					till = Tills.GetByNumber(tillNumber);
				}

				MakeRequest(r => PosService.EditCheckout(r, 60000), request);
			});

			WaitForStateChange(() =>
			{
				// Waits for an exact decimal match between the till's declared cash and the
				// requested amount.
				if (till.DeclaredCash == declaredCash)
				{
					return true;
				}

				return false;
			}, $"{nameof(EditCheckout)} [TillNumber:{tillNumber}, DeclaredCash:{declaredCash}]");
		}

		public void EditSentItems(
			int invokedByEmployeeId,
			long orderId,
			int destinationId,
			IdList orderItemIds)
		{
			Order order = null;
			int editCount = 0;

			ExceptionProtect(() =>
			{
				lock (LockObject)
				{
					order = Orders.GetById(orderId);
					// The edit count before the request is the baseline; the wait succeeds as soon
					// as the order's count rises above it, whichever edit caused the rise.
					editCount = order.EditCount;
				}

				var request = new EditSentItemsRequest(orderId, destinationId, orderItemIds);
				MakeRequest(r => 
				{ 
					r.EmployeeId = invokedByEmployeeId; 
					PosService.EditSentItems(r, 60000);
				}, request);
			});

			WaitForStateChange(() =>
			{
				return order.EditCount > editCount;
			}, $"{nameof(EditSentItems)} [OrderId:{orderId}]");
		}

		public void ElectronicReceipt(long orderId, string emailAddress)
		{
			var request = new ElectronicReceiptRequest(orderId, emailAddress);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.ElectronicReceipt(r, 60000), request);
			});
		}

		public void EndBreak()
		{
			// Uses the signed-in employee.
			this.EndBreak(CurrentEmployeeId);
		}

		public void EndBreak(int employeeId)
		{
			var request = new EndBreakRequest(employeeId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.EndBreak(r, 60000), request);
			});

			WaitForStateChange(() =>
			{
				// A missing employee state keeps the wait going; it ends only when the state
				// exists and shows the employee off break.
				EmployeeState employeeState = GetEmployeeState(employeeId);
				if (employeeState != null && !employeeState.IsOnBreak)
				{
					return true;
				}

				return false;
			}, $"{nameof(EndBreak)} [EmployeeId:{employeeId}]");
		}

		public void EndSession()
		{
			var request = new EndSessionRequest();
			// Not wrapped in ExceptionProtect, so any exception from MakeRequest reaches the
			// caller.
			MakeRequest(r => PosService.EndSession(r, 60000), request);
		}

		public void FireItem(int kitchenOrderId, int orderItemId)
		{
			var request = new FireItemRequest(kitchenOrderId, orderItemId);
			ExceptionProtect(() =>
			{
				MakeRequest(r => PosService.FireItem(r, 60000), request);
			});
		}

		public Tender GetActiveTender(TenderType tenderType, CardType cardType)
		{
			// SingleOrDefault returns null when no active, non-deleted tender matches and throws
			// InvalidOperationException when more than one does.
			return
				this.Tenders.Values.SingleOrDefault(
					t => t.CardType == cardType && t.Type == tenderType && t.Active && !t.IsDeleted);
		}

		public IEnumerable<Terminal> GetActiveTerminals()
		{
			// Returns a deferred LINQ query, so the filter runs again each time the result is
			// enumerated.
			return Terminals.Values.Where(t => t.Active && !t.IsDeleted);
		}

		public decimal GetCalculatedPaymentAmount(Order order, bool isFutureDateOrder, int requiredDepositPercent)
		{

			// Only unsent future-dated orders take a deposit share. The cast makes the division
			// decimal: with 25 percent and a balance of 80, this gives 0.25 × 80 = 20, whereas
			// integer 25/100 would be 0.
			if (isFutureDateOrder && !order.Sent)
			{
				return (decimal)requiredDepositPercent / 100M * order.Balance;
			}

			return order.Balance;
		}

		public CardType GetCardTypeByName(string cardTypeName)
		{
			var visaTypes = new List<string>() { "visa" };
			var masterCardCardTypes = new List<string>() { "mastercard", "master" };
			var amexTypes = new List<string>() { "amex", "americanexpress" };
			var dinersTypes = new List<string>() { "diners", "dinersclub" };
			var discoverTypes = new List<string>() { "discover" };
			var enRouteTypes = new List<string>() { "enroute" };
			var jcbTypes = new List<string>() { "jcb" };
			var visaDebitTypes = new List<string>();

			// Matching compares the whole name after lowercasing, so "AmericanExpress" matches but
			// "American Express" or a name with a trailing space returns Unspecified.
			if (visaTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.Visa;
			}

			if (masterCardCardTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.MasterCard;
			}

			if (amexTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.Amex;
			}

			if (dinersTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.DinersClub;
			}

			if (discoverTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.Discover;
			}
			
			if (enRouteTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.EnRoute;
			}

			if (jcbTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.JCB;
			}

			if (visaDebitTypes.Contains(cardTypeName.ToLower()))
			{
				return CardType.VisaDebit;
			}

			return CardType.Unspecified;
		}

		public GetChangesetReply GetChangeset(int changesetId)
		{
			var request = new GetChangesetRequest()
			{
				ChangesetId = changesetId
			};

			GetChangesetReply reply = null;
			ExceptionProtect(() =>
			{
				reply = MakeRequest<GetChangesetRequest, GetChangesetReply>(r => PosService.GetChangeset(r, 60000), request);
			});
			// Null when the request failed inside ExceptionProtect.
			return reply;
		}

		/// <summary>
		/// Get the current employee's till, or null if they don't have a till.
		/// </summary>
		public Till GetCurrentEmployeeTill()
		{
			return GetEmployeeTill(CurrentEmployeeId, CurrentTerminalId);
		}

		/// <summary>
		/// Get the current employee's till number, or 0 (zero) if they don't have a till.
		/// </summary>
		public int GetCurrentEmployeeTillNumber()
		{
			return GetEmployeeTillNumber(CurrentEmployeeId, CurrentTerminalId, false);
		}

		public void GetCurrentState()
		{
			var request = new CurrentStateRequest();
			// Not wrapped in ExceptionProtect, so any exception from MakeRequest reaches the
			// caller and nothing is assigned.
			var dataSet = MakeRequest(r => PosService.GetCurrentState(r, 60000), request);

			// The received data set is handed to the base class's Assign before associations are
			// processed, so ProcessAssociations works on the newly received data.
			base.Assign(dataSet);

			ProcessAssociations();
			// The order ids of this terminal go on after those of its orders in the state.
			_orderIdGenerator?.Initialize(Settings.Terminals.GetById(CurrentTerminalId)?.Number ?? 0);
		}
		#endregion //User Actions
	}
}
