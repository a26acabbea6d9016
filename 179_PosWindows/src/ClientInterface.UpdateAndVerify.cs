/*
 * Sends client-side commands to the in-store PosService and, for several of them, blocks until the
 * local data set shows their effect. Most commands build a request message, pass it to MakeRequest
 * inside ExceptionProtect, and then call WaitForStateChange with a predicate over local orders,
 * parties or tills and a description string built from the arguments. TryGetTillForTender works
 * out which till a payment should go to, using the order, its owner, the acting employee, security
 * levels and the terminal's tills. The Verify methods are guards that return false on the first
 * failed check and show a message box only when asked. UpdateFutureOrder and ValidatePromotion
 * both take LockObject.
 */
using UserMessages = Pos.Windows.Resources.UserMessages;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Hardware;
using Syrator.InStore.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Pos.Clients;
using Pos.Extensions;
using Pos.InStoreClientServiceProxy;
using Pos.Reductions;
using Pos.Reporting.Data;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Kitchen;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Interfaces;
using Pos.Windows.Resources;
using Pos.State.TillManagement;
using Pos.Groups;
using Pos.State.Terminal;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        public void TransferItems(long fromOrderId, long toOrderId, IdList orderItemIds)
        {
            // Both orders are fetched before the request is sent, and the wait predicate reads
            // these same objects. It therefore sees the transfer only if these instances are the
            // ones the returned state updates.
            var toOrder = State.Orders.GetById(toOrderId);
            var fromOrder = State.Orders.GetById(fromOrderId);
            // This is a baseline for the wait. If NextUniqueId is 10 and three items move, the
            // predicate stays false until toOrder.NextUniqueId reaches 13.
            var priorNextId = toOrder.NextUniqueId;

            var request = new Pos.InStoreClientService.Message.TransferItemsRequest(fromOrderId, toOrderId, orderItemIds);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.TransferItems(r), request);
            });

            // wait for updates from the post
            WaitForStateChange(
                () =>
                {
                    // check state for changes
                    // verify that toOrder has more items by the expected amount
                    // verify that all the fromOrder items have been cleared
                    if (toOrder.NextUniqueId < priorNextId + orderItemIds.Count)
                    {
                        return false;
                    }
                    foreach (var id in orderItemIds)
                    {
                        // Every transferred id must be marked Cleared on the source order. One
                        // entry still uncleared keeps the wait going.
                        if (!((OrderItem)fromOrder.Entries.GetById(id)).Cleared)
                        {
                            return false;
                        }
                    }

                    return true;
                },
                $"{nameof(TransferItems)} [{nameof(fromOrderId)}:{fromOrderId}, {nameof(toOrderId)}:{toOrderId}, {nameof(orderItemIds)}:[{String.Join(", ", orderItemIds.ToArray())}]]"
                );
        }//TransferItems()

        public void TransferParties(List<long> partyIds, int fromEmployeeId, int toEmployeeId)
        {
            // Ids with no matching party in State are dropped here, so the wait below checks only
            // parties that existed before the request. The request itself still carries the full
            // partyIds list.
            var parties = partyIds.Select(partyId => State.Parties.GetById(partyId)).Where(party => party != null).ToList();
            // The request carries only the target employee. fromEmployeeId is used only by the
            // wait predicate and the description string.
            var request = new Pos.InStoreClientService.Message.TransferPartiesRequest(partyIds, toEmployeeId);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.TransferParties(r), request);
            });

            // wait for updates from the post
            WaitForStateChange(
                () =>
                {
                    // check state for changes
                    // verify all parties have updated
                    foreach (var party in parties)
                    {
                        // A party makes the predicate false only when its ToEmployeeId differs
                        // from the target and its FromEmployeeId also differs from the source.
                        if (party.ToEmployeeId != toEmployeeId && party.FromEmployeeId != fromEmployeeId)
                        {
                            return false;
                        }
                    }

                    return true;
                },
                $"{nameof(TransferParties)} [{nameof(fromEmployeeId)}:{fromEmployeeId}, {nameof(toEmployeeId)}:{toEmployeeId}, {nameof(partyIds)}:[{String.Join(", ", partyIds.ToArray())}]]"
                );
        }

        /// <summary>
        /// Returns true with till set when a till is found, and false otherwise. Some paths return
        /// before CanUseTill and IsTillValid are reached. The steps run in order: owner's till, the
        /// acting employee's own till, the cross-terminal switch, then the fallbacks for employees
        /// allowed to use others' tills.
        /// </summary>
        public bool TryGetTillForTender(Enums.EmployeeTillOptions options, Order order, out Till till, int deviceEmployeeId = 0, bool showDialog = true)
        {
            till = null;

            // The validator is only used below, to check the AccessOtherTerminal security level.
            var validator = new StateValidator(Settings, State);

            int employeeId;
            int tillNumber;
            // The last argument tells the helper whether a device employee was supplied, that is,
            // whether deviceEmployeeId is non-zero.
            if (TillHelper.CanApplyPaymentToOrderOwnersTill(State, Settings, CurrentEmployeeId, order.TillNumber, order.OwnerId, deviceEmployeeId != 0))
            {
                employeeId = order.OwnerId;

                tillNumber = order.TillNumber;

                var tillByOrder = State.Tills.GetByNumber(tillNumber);

                // If the order's till is already checked out, the payment goes instead to the
                // owner's active self-banking till, picked from the owner's TillNumbers.
                if (tillByOrder != null && tillByOrder.CheckedOut)
                {
                    var orderEmployeeState = GetEmployeeState(tillByOrder.OwnerEmployeeId);

                    tillNumber = TillHelper.GetSelfBankingActiveTillNumber(State, orderEmployeeState.TillNumbers);
                }
            }
            else
            {
                // A non-zero deviceEmployeeId takes the place of the signed-in employee. The till
                // is created only when options include CreateTillIfNeeded.
                employeeId = deviceEmployeeId != 0 ? deviceEmployeeId : CurrentEmployeeId;
                tillNumber = GetEmployeeTillNumber(employeeId, CurrentTerminalId, (options & Enums.EmployeeTillOptions.CreateTillIfNeeded) == Enums.EmployeeTillOptions.CreateTillIfNeeded);
                if (tillNumber == 0)
                {
                    // order has a cash payment already tied to a till.
                    if (order.Payments?.Any(p => p.Details?.Any(pd => pd.TillNumber == 0) ?? false) ?? false)
                    {
                        // if order has a till, then the payments application should go to that till.
                        if (order.TillNumber != 0)
                        {
                            {
                                tillNumber = order.TillNumber;
                            }
                        }
                        else
                        {
                            // With no order till to fall back on, the method fails here. A message
                            // appears only if showDialog is true.
                            if (showDialog)
                            {
                                PosClientMessageBox.Show(UserMessages.OrderCannotBeClosedPaymentsNeedTill, Enums.MessageBoxButtonType.OK);
                            }

                            return false;
                        }

                    }

                }
            }



            var employeeState = State.GetEmployeeState(employeeId);

            if (tillNumber != 0)
            { 
                var tillState = State.Tills.GetByNumber(tillNumber);

                if (tillState != null)
                {
                    var cashDrawer = Settings.CashDrawers.GetById(tillState.CashDrawerId);

                    // The till's drawer is on another terminal and the employee's job has
                    // AccessOtherTerminal. In that case a public till is tried instead. If none is
                    // available, tillNumber becomes 0 and the fallbacks below apply.
                    if (cashDrawer != null && cashDrawer.TerminalId != CurrentTerminalId && validator.EmployeeCurrentJobHasSecurityLevelType(employeeId, SecurityLevelType.AccessOtherTerminal))
                    {
                        tillNumber = GetPublicTillNumberIfAvailable();
                    }
                }
            }

            // These fallbacks run only for a clocked-in employee whose security level has
            // CanUseOthersTills. Otherwise a zero till number falls through to the failure message
            // below.
            if (tillNumber == 0 && employeeState.IsClockedIn)
            {
                var securityLevel = Settings.SecurityLevels.GetById(employeeState.CurrentJob.SecurityLevelId);

                if (securityLevel.CanUseOthersTills)
                {
                    if (order.TillNumber != 0)
                    {
                        // The order's own till is taken only if it is public or self-banking.
                        if (TillHelper.IsTillPublic(State, Settings, order.TillNumber) || TillHelper.IsTillSelfBanking(State, Settings, order.TillNumber))
                        {
                            tillNumber = order.TillNumber;
                        }
                    }
                    if(tillNumber == 0 && order.OwnerId != 0)
                    {
                        // The owner's till is looked up with creation allowed, and is likewise
                        // used only if public or self-banking.
                        var ownerTillNumber = GetEmployeeTillNumber(order.OwnerId, CurrentTerminalId, true);

                        if (ownerTillNumber != 0)
                        {
                            if (TillHelper.IsTillPublic(State, Settings, ownerTillNumber) || TillHelper.IsTillSelfBanking(State, Settings, ownerTillNumber))
                            {
                                tillNumber = ownerTillNumber;
                            }
                        }

                    }


                    if (tillNumber == 0)
                    {
                        var terminalTills = TillHelper.GetTerminalActiveTills(CurrentTerminalId, Settings, State);

                        // With exactly one active till on the terminal it is used directly. With
                        // several, the employee picks one in a dialog, but only when showDialog is
                        // true. Cancelling the dialog leaves tillNumber at 0.
                        if (terminalTills.Count == 1)
                        {
                            tillNumber = terminalTills[0].Number;
                        }
                        else if (terminalTills.Count > 1 && showDialog)
                        {
                            var dlg = new SelectTillDlg(new SelectTillDlg.SelectTillDlgParameters
                            {
                                DisplayCalculatedCash = true,
                                DisplayCashDrawerName = true,
                                Tills = terminalTills,
                                Title = UserMessages.SelectTill
                            });

                            if (dlg.ShowDialog() == true)
                            {
                                tillNumber = dlg.SelectedTillNumber;
                            }
                        }
                    }
                }

                if (tillNumber != 0)
                {
                    // A till found by these fallbacks is returned at once. CanUseTill,
                    // GetTillAndPromptIfDoesntExist and IsTillValid are not applied on this path.
                    till = State.Tills.GetByNumber(tillNumber);
                    return true;
                }
            }

            // The final path covers every other case. The number must be non-zero and pass
            // CanUseTill for this terminal and employee, then the till is fetched, with a prompt
            // if needed, and validated against the options.
            if (tillNumber == 0 || !TillHelper.CanUseTill(tillNumber, CurrentTerminal.Id, employeeId, Settings, State))
            {
                if (showDialog) PosClientMessageBox.Show(UserMessages.CashDrawerNotAssignedToCurrentUser, Enums.MessageBoxButtonType.OK);
                return false;
            }

            till = GetTillAndPromptIfDoesntExist(tillNumber, showDialog);
            return till != null && IsTillValid(employeeId, till, options, showDialog);
        }

        public void UnassignCashDrawer(int employeeId, int cashDrawerId, int tillNumber)
        {
            var request = new Pos.InStoreClientService.Message.UnassignCashDrawerRequest(employeeId, cashDrawerId, tillNumber);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UnassignCashDrawer(r), request);
            });

            // wait for updates from the post
            WaitForStateChange(
                () =>
                {
                    // check state for changes
                    var tillState = Tills.GetByNumber(tillNumber);
                    // The wait ends once the till exists, is no longer assigned to a cash drawer,
                    // and has a non-zero MostRecentCashDrawerId.
                    return tillState != null &&
                           !tillState.IsAssignedToCashDrawer && tillState.MostRecentCashDrawerId != 0;
                },
                $"{nameof(UnassignCashDrawer)} [EmployeeId:{employeeId}, CashDrawerId:{cashDrawerId}, TillNumber:{tillNumber}]"
                );
        }

        public void UnassignCustomer(long orderId)
        {
            ExceptionProtect(() =>
            {
                var request = new Pos.InStoreClientService.Message.UnassignCustomerRequest(orderId);
                MakeRequest(r => PosService.UnassignCustomer(r), request);
            });

            WaitForStateChange(
                () =>
                {
                    // The order is looked up again on every check, so the predicate sees whatever
                    // instance Orders holds at that moment.
                    var order = Orders.GetById(orderId);

                    return !order.CustomerAssigned;
                },
                $"{nameof(UnassignCustomer)} [OrderId:{orderId}]"
            );
        }

        /// <summary>
        /// Only the request is sent. There is no wait for the kitchen queue to change.
        /// </summary>
        public void UnBumpItem(int kitchenQueueId)
        {
            var request = new Pos.InStoreClientService.Message.UnBumpItemRequest(kitchenQueueId);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UnBumpItem(r), request);
            });
        }

        public void UndoCheckout(int tillNumber)
        {
            // GetValueOrDefault turns an unknown terminal into 0. That 0 is passed both to the
            // validator and to the request.
            var checkedOutTerminalId = TillHelper.GetTerminalIdForTill(tillNumber, this, this).GetValueOrDefault();
            var validator = new UndoCheckoutValidator(
                CurrentTerminalId, checkedOutTerminalId, CurrentEmployeeId, tillNumber, Settings, State);

            // Validation runs before anything is sent to the service.
            validator.Execute();

            // If tillNumber is 0 or the till is not in State, till is null. The predicate then
            // evaluates !(null ?? false), which is true, so the wait is satisfied at once.
            var till = tillNumber == 0 ? null : State.Tills.GetByNumber(tillNumber);

            var request = new Pos.InStoreClientService.Message.UndoCheckoutRequest(tillNumber, checkedOutTerminalId);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UndoCheckout(r), request);
            });

            // wait for updates from the post
            WaitForStateChange(
                () =>
                {
                    // check state for changes
                    return !(till?.CheckedOut ?? false);
                },
                $"{nameof(UndoCheckout)} [TillNumber:{tillNumber}]"
            );
        }

        public void UnredeemSingleUsePromotionCode(string code, SingleUsePromotionProcessor processor, int? externalOfferId)
        {
            var request = new Pos.InStoreClientService.Message.UnredeemSingleUsePromotionCodeRequest(code, processor, externalOfferId);

            // The try/catch sits outside ExceptionProtect. A
            // SingleUsePromotionNotConfiguredException that reaches this method is reported
            // through HandleError, with the processor formatted into the message, instead of
            // propagating.
            try
            {
                ExceptionProtect(() =>
                    MakeRequest(r => PosService.UnredeemSingleUsePromotionCode(r), request)
                );
            }
            catch (SingleUsePromotionNotConfiguredException)
            {
                HandleError(string.Format(UserMessages.PromotionProcessorNotConfigured, processor));
            }
        }

        public void UpdateCalledIdStatus(CallerIdEventType eventType, PhoneLineStatusCode status, int lineNumber,
            string callerName, string phoneNumber)
        {
            // Caller name, number, line and status are forwarded unchanged. There is no wait for a
            // state change.
            var request = new Pos.InStoreClientService.Message.UpdateCallerIdStatusRequest(eventType, status,
                lineNumber, callerName, phoneNumber);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpdateCallerIdStatus(r), request);
            });
        }

        /// <summary>
        /// Returns true only when a payment id greater than 0 comes back. paymentId starts at -1,
        /// so a tender type other than credit, gift or debit leaves it at -1 and yields false.
        /// </summary>
        public bool UpdateCardTransactionOnOrder(Order order, int deviceEmployeeId, IPayment payment, int tillNumber, short terminalTransactionNumber, Guid logTransactionId, TenderType tenderType, out int paymentId)
        {
            paymentId = -1;

            try
            {
                if (tenderType == TenderType.CreditCard)
                {
                    var creditPayment = payment as CreditCardPayment;
                    // The card fields are copied from the payment into the info object, together
                    // with terminalTransactionNumber. Both are then passed to
                    // ApplyPaymentForPayAtTable, along with the till and the payment's source.
                    var applyCreditInfo = new ApplyCreditCardPaymentInfo(creditPayment.AccountType, creditPayment.CardType, creditPayment.MaskedCardNumber,
                        creditPayment.ExpirationDate, creditPayment.CardHolderName, creditPayment.CardPresent,
                        creditPayment.AuthorizationCode, creditPayment.ReferenceNumber, creditPayment.AcquirerReferenceData, creditPayment.RecordNumber,
                        creditPayment.ProcessData, creditPayment.AdditionalData, creditPayment.IsSettled,
                        creditPayment.Balance, terminalTransactionNumber, creditPayment.ProcessTime, creditPayment.CardToken);
                    paymentId = ApplyPaymentForPayAtTable(order.Id, deviceEmployeeId, payment.TenderId, payment.Amount, payment.TipAmount, tillNumber, applyCreditInfo, payment.Source);
                }
                else if (tenderType == TenderType.GiftCard)
                {
                    var giftCardPayment = payment as GiftCardPayment;
                    var applyGiftInfo = new ApplyGiftCardPaymentInfo(giftCardPayment.AccountType, giftCardPayment.CardNumber, giftCardPayment.CardPresent, giftCardPayment.AuthorizationCode,
                        giftCardPayment.ReferenceNumber, giftCardPayment.AdditionalData, giftCardPayment.BalanceRemaining, 0, giftCardPayment.ProcessTime,
                        giftCardPayment.Cvv, giftCardPayment.ExpirationDate, giftCardPayment.SecurityCode);
                    paymentId = ApplyPaymentForPayAtTable(order.Id, deviceEmployeeId, payment.TenderId, payment.Amount, payment.TipAmount, tillNumber, applyGiftInfo, payment.Source);
                }
                else if (tenderType == TenderType.Debit)
                {
                    var debitPayment = payment as DebitPayment;
                    var applyDebitInfo = new ApplyDebitPaymentInfo(debitPayment.MaskedCardNumber, debitPayment.ExpirationDate, debitPayment.CardHolderName,
                                                                debitPayment.CardPresent, debitPayment.AuthorizationCode, debitPayment.AdditionalData, debitPayment.CardToken);
                    paymentId = ApplyPaymentForPayAtTable(order.Id, deviceEmployeeId, payment.TenderId, payment.Amount, payment.TipAmount, tillNumber, applyDebitInfo, payment.Source);
                }
            }
            catch (StateValidationException ex)
            {
                // Only StateValidationException is caught. It is logged with logTransactionId so
                // the failure can be matched to the transaction, and the method returns false.
                // Other exceptions propagate.
                _logger.Value.LogError(ex, $"ApplyPayment state validation error occurred. LogTransactionId: {logTransactionId}, Message: {ex.Message}");

                return false;
            }

            // A result of 0 from ApplyPaymentForPayAtTable also counts as failure here.
            return paymentId > 0;
        }

        public void UpdateCustomer(Customer customer)
        {
            var request = new InStoreClientService.Message.UpdateCustomerRequest(customer);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpdateCustomer(r), request);
            });
        }

        public void UpdateForEndOfDay(BusinessDateEvent businessDateEvent)
        {
            var request = new InStoreClientService.Message.UpdateForEndOfDayRequest(businessDateEvent);

            ExceptionProtect(() =>
            {
                MakeRequest(i => PosService.UpdateForEndOfDay(i), request);
            });
        }

        public void UpdateFutureOrder(Order order, bool isOrderBeingEdited)
        {
            var orderId = 0L;

            // LockObject guards the read of the order and the Orders lookup.
            lock (LockObject)
            {
                orderId = order.Id;

                // The full order is sent only when it is being edited and is not yet in the local
                // Orders. For example, an edited order that is absent locally keeps order
                // non-null. A non-edited order, or one already present, is sent by id only, with
                // order set to null.
                if (!isOrderBeingEdited || Orders.ContainsKey(order.Id))
                {
                    order = null;
                }
            }

            var request = new Pos.InStoreClientService.Message.UpdateFutureOrderRequest(orderId, order, isOrderBeingEdited);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpdateFutureOrder(r), request);
            });

            // The wait happens only when the full order was sent. It ends once that id appears in
            // Orders.
            if (order != null)
            {
                // wait for updates to return to the local data set
                WaitForStateChange(
                    () =>
                    {
                        // check state for changes
                        return Orders.ContainsKey(orderId);
                    },
                    $"{nameof(UpdateFutureOrder)} [OrderId:{orderId}]"
                );
            }
        }

        public void UpdateItemAvailability(ItemAvailabilityDetails details)
        {
            var request = new Pos.InStoreClientService.Message.UpdateItemAvailabilityRequest(details);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpdateItemAvailability(r), request);
            });
        }

        public void UpdateShift(int reasonId, Shift shift)
        {
            var request = new Pos.InStoreClientService.Message.UpdateShiftRequest(reasonId, shift);
            ExceptionProtect(() => MakeRequest(r => PosService.UpdateShift(r), request));
        }

        public void UpdateTableStatus(IdList tableIds, TableStatus status)
        {
            var request = new Pos.InStoreClientService.Message.UpdateTableStatusRequest(tableIds, status);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpdateTableStatus(r), request);
            });
        }

        public void UpdateTerminalEndpointConnectivityStatus(bool canConnectToInstaller, bool canConnectToSqs, bool canConnectToProxy, Dictionary<string, bool> gatewayConnectivityInfo)
        {
            // The gateway dictionary is passed through as given.
            var request = new Pos.InStoreClientService.Message.UpdateTerminalEndpointConnectivityStatusRequest
            {
                CanConnectToInstaller = canConnectToInstaller,
                CanConnectToSqs = canConnectToSqs,
                CanConnectToProxy = canConnectToProxy,
                InStoreGatewayConnectivityInfo = gatewayConnectivityInfo
            };

            ExceptionProtect(() =>
            {
                MakeRequest(i => PosService.UpdateTerminalEndpointConnectivityStatus(i), request);
            });
        }
        public void UpdateTerminalStatus(ClientStatus status)
        {
            // The status is wrapped with the current terminal's id, so this overload always
            // reports this terminal.
            var terminalStatus = new TerminalStatus(status)
            {
                Id = CurrentTerminalId
            };

            UpdateTerminalStatus(terminalStatus);
        }

        public void UpdateTerminalStatus(TerminalStatus status)
        {
            var request = new Pos.InStoreClientService.Message.UpdateTerminalStatusRequest(status);

            _logger.Value.LogInformation($"Update local terminal status: {request}");
            // Unlike most requests here, this one is not wrapped in ExceptionProtect. The
            // "completed" log line is written only if MakeRequest returns normally.
            MakeRequest(r => PosService.UpdateTerminalStatus(r), request);
            _logger.Value.LogInformation($"Updating Terminal:{request.Status.Id} Status:{request.Status.ClientStatus} for Location:{request.LocationId} completed");
        }

        public void UpsertDeposit(Deposit deposit)
        {
            var request = new Pos.InStoreClientService.Message.UpsertDepositRequest(deposit);

            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.UpsertDeposit(r), request);
            });
        }

        public void ValidatePromotion(Promotion promotion, Order order, List<IdList> idLists)
        {
            IdList orderItemIds;
            IdList requiredItemIds;
            // Validation holds LockObject and runs against GetDataSet(). Whatever Validate
            // produces is not returned to the caller.
            lock (LockObject)
            {
                // use set list idLists and the valid order to get active order items
                ExceptionProtect(() =>
                {
                    PromotionHelper.Validate(promotion, order, idLists, GetDataSet(), out orderItemIds, out requiredItemIds, 0);
                });
            }
        }

        /// <summary>
        /// Checks run in order: a missing order first, then unfulfilled combos via ItemComboHelper.
        /// The first failure decides the message.
        /// </summary>
        public bool VerifyAllCombosAreFulfilled(Order order, bool showPosMessageBox)
        {
            if (order == null)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentOrder, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }
            if (!ItemComboHelper.AllCombosAreFulfilled(order, this))
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.AllCombosMustBeCompletedToContinue, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in order, and each failure returns false. A null employee and a missing
        /// employee state both show InvalidEmployee, while a state with no current job shows
        /// InvalidJob.
        /// </summary>
        public bool VerifyEmployeeCanExecuteOrder(Employee employee, bool showPosMessageBox)
        {
            if (employee == null)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.InvalidEmployee, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }

            var ownerState = GetEmployeeState(employee.Id);
            if (ownerState == null)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.InvalidEmployee, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }
            if (ownerState.CurrentJob == null)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.InvalidJob, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order: null, then closed, then refund. An order that is both closed and a
        /// refund gets the closed-order message.
        /// </summary>
        public bool VerifyOrderCanReceivePayment(Order order, bool showPosMessageBox)
        {
            if (order == null)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentOrder, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }
            // Check if the order is closed
            if (order.Closed)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.CannotApplyPaymentToClosedOrder, Enums.MessageBoxButtonType.OK);
                }
                return false;
            }
            // Check if the order is a refund
            if (order.Refund)
            {
                if (showPosMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.CannotApplyPaymentToRefundOrder,
                        Enums.MessageBoxButtonType.OK);
                }
                return false;
            }

            return true;
        }
    }
}
