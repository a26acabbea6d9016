/*
 * Turns exceptions thrown by client operations into user-facing error handling, and also finds
 * tills for the current terminal. ExceptionProtect runs a caller's action. For each exception type
 * it recognises, it picks a message and passes that message and the exception to HandleError. The
 * message is usually a fixed UserMessages resource string, but sometimes it is built from the
 * exception's own text or from terminal, employee, modifier or shift details found through the
 * Settings and Terminals lookups. Exception types that are not listed are not caught and reach the
 * caller unchanged. GetPublicTillNumberIfAvailable checks Tills and CashDrawers against
 * CurrentTerminal and returns 0 when no till qualifies, and GetTillAndPromptIfDoesntExist resolves
 * a till by number and can show a message box when none matches.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syrator.Credit;
using Syrator.Foundation;
using InStore.SignalR.Exceptions;
using InStoreFrontendService.Client;
using Microsoft.Extensions.Logging;
using Pos.Client;
using Pos.ClientService;
using Pos.Clients;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Validation;
using Pos.PrepaidItems;
using Pos.Reports;
using Pos.Settings;
using Pos.State;
using Pos.State.Exceptions;
using Pos.State.Processing;
using Pos.State.TillManagement;
using Pos.Windows.Interfaces;
using Pos.Security;
using Pos.State.Persistence;
using Pos.State.Validation;
using Pos.Windows.Resources;
using Syrator;
#endregion

namespace Pos.Windows
{
    /// <summary>
    /// The ClientInterface class provides methods used by POS Client user interface to affect business transactions
    /// that are destined for the server.
    /// </summary>
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// This method executes will make a best effort attempt to handle the exception and perform whatever action makes
        /// sense for that error (pop up a message box, launch a form, etc).  Code that invokes ClientInterface methods
        /// should not use a blind "catch (Exception ex)" block, because if it does and if the exception that is thrown is
        /// not handled, it will be swallowed.  Therefore, code that invokes ClientInterface methods should instead
        /// wrap these calls in a ExceptionProtect block.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        private void ExceptionProtect(Action action)
        {
            // Catch clauses are tried from top to bottom, and only the first matching type runs,
            // so the order of the clauses decides which message an exception gets. C# also rejects
            // a clause placed after one that already catches its base type, so a new derived
            // exception must go above any base type it shares with another clause here.
            try
            {
                // The action runs synchronously inside the try, so only exceptions thrown before
                // it returns are caught. After any handler runs, this method returns normally, so
                // the caller gets no sign that the action failed.
                action();
            }
            catch (AccountNotActiveException accountNotActiveException)
            {
                // Most clauses follow this pattern: one fixed UserMessages resource string plus
                // the caught exception, passed to HandleError with no HandleErrorOptions argument.
                HandleError(UserMessages.HouseAccountNotActive, accountNotActiveException);
            }
            catch (AccountNotFoundException accountNotFoundException)
            {
                HandleError(UserMessages.HouseAccountNotFound, accountNotFoundException);
            }
            catch (AccountOverLimitException accountOverLimitException)
            {
                HandleError(UserMessages.HouseAccountOverLimit, accountOverLimitException);
            }
            catch (AlreadyClockedInException alreadyClockedInException)
            {
                HandleError(UserMessages.AlreadyClockedIn, alreadyClockedInException);
            }
            catch (BalanceDueException balanceDueException)
            {
                HandleError(UserMessages.OrderHasBalanceDue, balanceDueException);
            }
            catch (BreakMustEndDuringShiftException breakMustEndDuringShiftException)
            {
                HandleError(UserMessages.BreakDuringShift, breakMustEndDuringShiftException);
            }
            catch (BreakMustStartDuringShiftException breakMustStartDuringShiftException)
            {
                HandleError(UserMessages.BreakStartDuringShift, breakMustStartDuringShiftException);
            }
            catch (CannotRemoveSystemDiscountException cannotRemoveSystemDiscountException)
            {
                HandleError(UserMessages.CannotRemoveSystemGeneratedDiscount, cannotRemoveSystemDiscountException);
            }
            catch (CannotRemoveSystemDonationException cannotRemoveSystemDonationException)
            {
                HandleError(UserMessages.AutomaticallyAppliedDonationsCannotBeRemoved, cannotRemoveSystemDonationException);
            }
            catch (ModifierSubstitutionFlowException modifierSubstitutionFlowException)
            {
                HandleError(UserMessages.InvalidSubstitutionFlow, modifierSubstitutionFlowException);
            }
            catch (CannotSendRefundException sendRefundException)
            {
                HandleError(UserMessages.CannotSendRefund, sendRefundException);
            }
            catch (CashDrawerAlreadyAssignedException cashDrawerAlreadyAssignedException)
            {
                // The employee is found by the id that the exception carries. If this lookup
                // throws, the other catch clauses of this try do not catch it, and it leaves the
                // method.
                Employee currentEmployee = Settings.Employees.GetById(cashDrawerAlreadyAssignedException.EmployeeId);

                // The message is the resource text, a space, the employee's FullName and a final
                // period. For a FullName of "A B", the message ends in " A B.".
                string message = UserMessages.DrawerAlreadyAssigned + " " + currentEmployee.FullName + ".";

                HandleError(message, cashDrawerAlreadyAssignedException);
            }
            catch (CashDrawerAlreadyPublicException cashDrawerAlreadyPublicException)
            {
                HandleError(UserMessages.DrawerAlreadyPublic, cashDrawerAlreadyPublicException);
            }
            catch (CashDrawerAssignedInvalidEmployeeException cashDrawerAssignedInvalidEmployeeException)
            {
                HandleError(UserMessages.DrawerAssignedToInvalidEmployee, cashDrawerAssignedInvalidEmployeeException);
            }
            catch (CustomerDisabledException customerDisabledException)
            {
                HandleError(UserMessages.CustomerAccountDisabled, customerDisabledException);
            }
            catch (CustomerNotFoundException customerNotFoundException)
            {
                HandleError(UserMessages.CustomerNotFound, customerNotFoundException);
            }
            catch (DeletedCashDrawerException deletedCashDrawerException)
            {
                HandleError(UserMessages.CashDrawerDeleted, deletedCashDrawerException);
            }
            catch (DiscountDeletedException discountDeletedException)
            {
                HandleError(UserMessages.DiscountDeleted, discountDeletedException);
            }
            catch (DiscountException discountException)
            {
                // The text shown is the exception's own Message, not a resource string. Any
                // DiscountException subclass without its own clause above lands here. The discount
                // exceptions caught further down cannot derive from DiscountException, because C#
                // rejects a clause that an earlier one already covers.
                HandleError(discountException.Message, discountException);
            }
            catch (DuplicateEmailAddressException duplicateEmailAddressException)
            {
                HandleError(UserMessages.EmailAddressInUse, duplicateEmailAddressException);
            }
            catch (DuplicateOrderNameException duplicateOrderNameException)
            {
                // Duplicate order names and duplicate party names are separate exception types
                // with separate resource texts, so editing one text leaves the other unchanged.
                HandleError(UserMessages.OrderAlreadyExists, duplicateOrderNameException);
            }
            catch (DuplicatePartyNameException duplicatePartyNameException)
            {
                HandleError(UserMessages.PartyAlreadyExists, duplicatePartyNameException);
            }
            catch (EmployeeAlreadyAssignedCashDrawerException employeeAlreadyAssignedCashDrawerException)
            {
                // Being assigned to a drawer and being assigned to a different drawer are distinct
                // exception types, and each maps to its own resource message.
                HandleError(UserMessages.AssignedToCashDrawer, employeeAlreadyAssignedCashDrawerException);
            }
            catch (EmployeeAlreadyAssignedDifferentCashDrawerException employeeAlreadyAssignedDifferentCashDrawerException)
            {
                HandleError(UserMessages.AssignedToDifferentCashDrawer, employeeAlreadyAssignedDifferentCashDrawerException);
            }
            catch (EmployeeLoggedInException employeeLoggedInException)
            {
                // The terminal name is resolved from the exception's TerminalId and put into the
                // resource format string by String.Format. The name only appears if the resource
                // text has a {0} placeholder.
                String terminalName = Terminals.GetTerminalName(employeeLoggedInException.TerminalId);
                HandleError(String.Format(UserMessages.EmployeeLoggedInTo, terminalName), employeeLoggedInException);
            }
            catch (CrossGroupModifierSubstitutionException crossGroupModifierSubstitutionException)
            {
                // Two names go into the message: the substitution modifier's Name fills {0}, and
                // the Name of the group that substitutions are limited to fills {1}.
                var substitutionModifierForProduct = crossGroupModifierSubstitutionException.SubstitutionModifier;
                var substitutionLimitedToGroup = crossGroupModifierSubstitutionException.SubstitutionsLimitedToGroup;
                HandleError(String.Format(UserMessages.CannotSubstituteModifier, substitutionModifierForProduct.Name, substitutionLimitedToGroup.Name), crossGroupModifierSubstitutionException);
            }
            catch (EmployeeNotAssignedToDrawerException employeeNotAssignedToDrawerException)
            {
                HandleError(UserMessages.CashDrawerNotAssignedToCurrentUser, employeeNotAssignedToDrawerException);
            }
            catch (CantRemoveModifiersForSentOrderException cantRemoveModifiersForSentOrderException)
            {
                HandleError(UserMessages.CantRemoveModifiersForSentOrder, cantRemoveModifiersForSentOrderException);
            }
            catch (EmployeeNotLoggedInException employeeNotLoggedInException)
            {
                HandleError(UserMessages.EmployeeLoggedIn, employeeNotLoggedInException);
            }
            catch (EmployeeNotOnBreakException employeeNotOnBreakException)
            {
                HandleError(UserMessages.EmployeeNotOnBreak, employeeNotOnBreakException);
            }
            catch (EmployeeOnBreakException employeeOnBreakException)
            {
                HandleError(UserMessages.EmployeeAlreadyOnBreak, employeeOnBreakException);
            }
            catch (EmployeeTerminatedException employeeTerminatedException)
            {
                HandleError(UserMessages.EmployeeTerminated, employeeTerminatedException);
            }
            catch (EndTimeBeforeStartException endTimeBeforeStartException)
            {
                HandleError(UserMessages.EndTimeCannotBeBeforeStartTime, endTimeBeforeStartException);
            }
            catch (FutureOrderAlreadyInEditModeException futureOrderAlreadyInEditModeException)
            {
                // Three future-order edit states map to three different resource texts: already in
                // edit mode, being edited, and not in edit mode.
                HandleError(UserMessages.FutureOrderAlreadyInEditMode, futureOrderAlreadyInEditModeException);
            }
            catch (FutureOrderIsBeingEditedException futureOrderIsBeingEditedException)
            {
                HandleError(UserMessages.FutureOrderEdited, futureOrderIsBeingEditedException);
            }
            catch (FutureOrderNotInEditModeException futureOrderNotInEditModeException)
            {
                HandleError(UserMessages.FutureOrderNotInEditMode, futureOrderNotInEditModeException);
            }
            catch (GiftCardException giftCardException)
            {
                // Like the discount clause, this one shows the exception's own Message.
                // ItemNotGiftCardException is caught further down, so it cannot derive from
                // GiftCardException.
                HandleError(giftCardException.Message, giftCardException);
            }
            catch (GiftProcessorNotConfiguredException giftProcessorNotConfiguredException)
            {
                HandleError(UserMessages.NoGiftCardProcessorConfigured, giftProcessorNotConfiguredException);
            }
            catch (ImageNotFoundException imageNotFoundException)
            {
                HandleError(UserMessages.ImageNotFound, imageNotFoundException);
            }
            catch (InactiveDiscountException inactiveDiscountException)
            {
                HandleError(UserMessages.DiscountIsNotActive, inactiveDiscountException);
            }
            catch (InactivePromotionException inactivePromotionException)
            {
                HandleError(UserMessages.PromotionNotActive, inactivePromotionException);
            }
            catch (IneligibleItemException ineligibleItemException)
            {
                HandleError(UserMessages.ItemNotEligiblePromotion, ineligibleItemException);
            }
            catch (InStoreFrontendServiceException serviceException)
            {
                // Frontend service failures pass HandleErrorOptions.RemoteReport. Only one other
                // clause does this: the UnexpectedException clause at the end.
                HandleError(UserMessages.InStoreFrontendServiceError, serviceException, HandleErrorOptions.RemoteReport);
            }
            catch (InvalidBusinessDateException invalidBusinessDateException)
            {
                HandleError(UserMessages.InvalidBusinessDate, invalidBusinessDateException);
            }
            catch (InvalidCardNumberException invalidCardNumberException)
            {
                HandleError(UserMessages.InvalidCardNumber, invalidCardNumberException);
            }
            catch (InvalidCashDrawerException invalidCashDrawerException)
            {
                HandleError(UserMessages.InvalidCashDrawer, invalidCashDrawerException);
            }
            catch (InvalidDestinationForJobException invalidDestinationForJobException)
            {
                // The text comes from UserMessage.GetForException, called with the exception
                // itself, not from a fixed UserMessages entry. UserMessage and UserMessages are
                // separate types.
                HandleError(UserMessage.GetForException(invalidDestinationForJobException), invalidDestinationForJobException);
            }
            catch (InvalidDiscountException invalidDiscountException)
            {
                // InvalidDiscountException uses DiscountNotFound, while
                // OrderDiscountNotFoundException further down uses DiscountNotFoundOnOrder, so the
                // two cases can show different texts.
                HandleError(UserMessages.DiscountNotFound, invalidDiscountException);
            }
            catch (InvalidEmployeeException invalidEmployeeException)
            {
                HandleError(UserMessages.EmployeeNotFound, invalidEmployeeException);
            }
            catch (InvalidEmployeeJobException invalidEmployeeJobException)
            {
                HandleError(UserMessages.JobNotValidForEmployee, invalidEmployeeJobException);
            }
            catch (InvalidItemException invalidItemException)
            {
                HandleError(UserMessages.ItemNotFound, invalidItemException);
            }
            catch (InvalidJobException invalidJobException)
            {
                HandleError(UserMessages.InvalidJob2, invalidJobException);
            }
            catch (InvalidKitchenOrderException invalidKitchenOrderException)
            {
                HandleError(UserMessages.InvalidKitchenOrder, invalidKitchenOrderException);
            }
            catch (InvalidKitchenOrderItemException invalidKitchenOrderItemException)
            {
                HandleError(UserMessages.InvalidItemOnKitchenOrder, invalidKitchenOrderItemException);
            }
            catch (InvalidLaneException invalidLaneException)
            {
                HandleError(UserMessages.LaneIsNotValid, invalidLaneException);
            }
            catch (InvalidOrderException invalidOrderException)
            {
                HandleError(UserMessages.OrderNotFound, invalidOrderException);
            }
            catch (InvalidOrderItemException invalidOrderItemException)
            {
                // InvalidOrderItemException uses OrderItemNotFound2, while
                // OrderItemNotFoundException uses OrderItemNotFound. These are two resource
                // entries, so changing one leaves the other as it is.
                HandleError(UserMessages.OrderItemNotFound2, invalidOrderItemException);
            }
            catch (InvalidParentItemException invalidParentItemException)
            {
                HandleError(UserMessages.ParentItemNotFound, invalidParentItemException);
            }
            catch (InvalidPromotionException invalidPromotionException)
            {
                // InvalidPromotionException uses PromotionNotFound2, and
                // OrderPromotionNotFoundException uses PromotionNotFound.
                HandleError(UserMessages.PromotionNotFound2, invalidPromotionException);
            }
            catch (InvalidPartyException invalidPartyException)
            {
                HandleError(UserMessages.PartyNotFound, invalidPartyException);
            }
            catch (InvalidReportTypeException invalidReportTypeException)
            {
                HandleError(UserMessages.InvalidReportType, invalidReportTypeException);
            }
            catch (InvalidPrinterException invalidPrinterException)
            {
                HandleError(UserMessages.PrinterNotFound, invalidPrinterException);
            }
            catch (InvalidShiftException invalidShiftException)
            {
                HandleError(UserMessages.ShiftNotFound, invalidShiftException);
            }
            catch (InvalidTableException invalidTableException)
            {
                HandleError(UserMessages.InvalidTable, invalidTableException);
            }
            catch (InvalidTenderException invalidTenderException)
            {
                HandleError(UserMessages.InvalidTender, invalidTenderException);
            }
            catch (InvalidTillException invalidTillException)
            {
                HandleError(UserMessages.InvalidTill, invalidTillException);
            }
            catch (ItemAlreadyHeldException itemAlreadyHeldException)
            {
                HandleError(UserMessages.ItemAlreadyHeld, itemAlreadyHeldException);
            }
            catch (ItemNotGiftCardException itemNotGiftCardException)
            {
                HandleError(UserMessages.ItemNotGiftCard, itemNotGiftCardException);
            }
            catch (ItemNotHeldException itemNotHeldException)
            {
                HandleError(UserMessages.ItemIsNotHeld, itemNotHeldException);
            }
            catch (ItemNotSelectedException itemNotSelectedException)
            {
                HandleError(UserMessages.NoItemSelected, itemNotSelectedException);
            }
            catch (ItemSentException itemSentException)
            {
                HandleError(UserMessages.ItemAlreadySentToKitchen, itemSentException);
            }
            catch (ItemUnavailableException itemUnavailableException)
            {
                HandleError(
                    UserMessages.NoMoreOfThisItemAvailable,
                    itemUnavailableException);
            }
            catch (LaneFullException laneFullException)
            {
                HandleError(UserMessages.LaneIsFull, laneFullException);
            }
            catch (LocationDisabledException locationDisabledException)
            {
                HandleError(UserMessages.LocationDisabled, locationDisabledException);
            }
            catch (LoyaltyAwardAlreadyRedeemedException loyaltyAwardAlreadyRedeemedException)
            {
                HandleError(UserMessages.LoyaltyAwardAlreadyRedeemed, loyaltyAwardAlreadyRedeemedException);
            }
            catch (MaxOrdersPerPartyReachedException maxOrdersPerPartyReachedException)
            {
                HandleError(UserMessages.MaxOrdersPerPartyReached, maxOrdersPerPartyReachedException);
            }
            catch (MissingLibraryException missingLibraryException)
            {
                HandleError(UserMessages.MissingLibrary, missingLibraryException);
            }
            catch (MustSelectItemException mustSelectItemException)
            {
                HandleError(UserMessages.AnItemMustBeSelected, mustSelectItemException);
            }
            catch (NeedToCheckoutFirstException needToCheckoutFirstException)
            {
                HandleError(UserMessages.YouNeedToCheckoutFirst, needToCheckoutFirstException);
            }
            catch (NoBalanceDueException noBalanceDueException)
            {
                HandleError(UserMessages.NoBalanceIsDue, noBalanceDueException);
            }
            catch (NoCustomerAssignedException noCustomerAssignedException)
            {
                HandleError(UserMessages.NoCustomerIsAssigned, noCustomerAssignedException);
            }
            catch (NoQualifyingItemsException noQualifyingItemsException)
            {
                HandleError(UserMessages.NoItemsAreQualified, noQualifyingItemsException);
            }
            catch (NotClockedInException notClockedInException)
            {
                HandleError(UserMessages.EmployeeNotClockedIn, notClockedInException);
            }
            catch (NotDeliveryOrderException notDeliveryOrderException)
            {
                HandleError(UserMessages.OrderIsNotDeliveryOrder, notDeliveryOrderException);
            }
            catch (NotFutureOrderException notFutureOrderException)
            {
                HandleError(UserMessages.OrderIsNotFutureOrder, notFutureOrderException);
            }
            catch (OfflineUnavailableException offlineUnavailableException)
            {
                // Operations rejected in offline mode all share one resource text, whatever
                // operation raised them.
                HandleError(UserMessages.NotAvailableInOfflineMode, offlineUnavailableException);
            }
            catch (OpenOrdersAtEodException openOrdersAtEodException)
            {
                HandleError(UserMessages.EODWithOpenOrders, openOrdersAtEodException);
            }
            catch (OrderContainsDeferredItemsException orderContainsDeferredItemsException)
            {
                HandleError(UserMessages.OrderContainsDeferredItems, orderContainsDeferredItemsException);
            }
            catch (OrderClosedException orderClosedException)
            {
                HandleError(UserMessages.OrderIsClosed, orderClosedException);
            }
            catch (OrderDiscountNotFoundException orderDiscountNotFoundException)
            {
                HandleError(UserMessages.DiscountNotFoundOnOrder, orderDiscountNotFoundException);
            }
            catch (OrderIneligibleForAutoSplitException orderIneligibleForAutoSplitException)
            {
                HandleError(UserMessages.OrderIsIneligibleForAutoSplit, orderIneligibleForAutoSplitException);
            }
            catch (OrderPromotionNotFoundException orderPromotionNotFoundException)
            {
                HandleError(UserMessages.PromotionNotFound, orderPromotionNotFoundException);
            }
            catch (OrderEmptyException orderEmptyException)
            {
                HandleError(UserMessages.OrderIsEmpty, orderEmptyException);
            }
            catch (OrderItemNotFoundException orderItemNotFoundException)
            {
                HandleError(UserMessages.OrderItemNotFound, orderItemNotFoundException);
            }
            catch (OrderLockedException orderLockedException)
            {
                // The owning terminal is found through this.Terminals by OwningTerminalId. Its
                // Name follows the resource text after a space and is followed by a period, the
                // same shape as the drawer-assigned message above.
                OrderLockedException orderLockedEx = orderLockedException;
                Terminal owningTerminal = this.Terminals.GetById(orderLockedEx.OwningTerminalId);
                string message = UserMessages.OrderLockedBy + " " + owningTerminal.Name + ".";
                HandleError(message, orderLockedException);
            }
            catch (OrderOpenException orderOpenException)
            {
                HandleError(UserMessages.OrderIsAlreadyOpen, orderOpenException);
            }
            catch (OrderSentException orderSentException)
            {
                HandleError(UserMessages.OrderIsSent, orderSentException);
            }
            catch (OriginatingTerminalInaccessibleException ex)
            {
                // Each originating terminal id is mapped to a name through Settings.Terminals, and
                // the names are joined with a comma and a space. For ids whose names are Bar and
                // Patio, the text is "Bar, Patio". An empty id list puts an empty string into the
                // {0} slot.
                string terminalNames = string.Join(", ", ex.OriginatingTerminalIds.Select(i => this.Settings.Terminals.GetNameById(i)));
                HandleError(string.Format(UserMessages.OrderOriginatingTerminalsNotConnected, terminalNames), ex);
            }
            catch (PartyClosedException partyClosedException)
            {
                HandleError(UserMessages.PartyIsClosed, partyClosedException);
            }
            catch (PartyTooLargeException partyTooLargeException)
            {
                HandleError(UserMessages.PartyIsTooLarge, partyTooLargeException);
            }
            catch (PartyTooSmallException partyTooSmallException)
            {
                HandleError(UserMessages.PartyIsTooSmall, partyTooSmallException);
            }
            catch (PromotionException promotionException)
            {
                // PromotionException comes after the inactive, invalid and order-promotion
                // clauses, so those types keep their fixed resource messages even if they derive
                // from it. Any other exception of this type shows its own Message.
                HandleError(promotionException.Message, promotionException);
            }
            catch (RefundOrderAlreadySentException refundOrderAlreadySentException)
            {
                HandleError(UserMessages.RefundAlreadySentOrder, refundOrderAlreadySentException);
            }
            catch (RefundOrderHasSentItemsException refundOrderHasSentException)
            {
                HandleError(UserMessages.RefundOrderHasSentItems, refundOrderHasSentException);
            }
            catch (RestrictedRequestException restrictedEx)
            {
                // Restricted requests pass HandleErrorOptions.NoLog, and this is the only clause
                // that does.
                HandleError(UserMessages.RestrictedEventMessage, restrictedEx, HandleErrorOptions.NoLog);
            }
            catch (ShiftOverlapsWithEmployeeShiftsException shiftOverlapsException)
            {
                // An EndTime equal to DateTime.MinValue, the default DateTime value, is treated as
                // a shift with no end yet, so only the start time is shown. Otherwise both ends
                // are shown, using a different resource format.
                if (shiftOverlapsException.OverlappingShift.EndTime == DateTime.MinValue)
                {
                    // ToLocalTime converts a Utc or Unspecified time to the machine's local zone
                    // and leaves a Local time unchanged, so the message shows local clock time.
                    // The MinValue end time is never converted in this branch.
                    var overlappingStartTime = shiftOverlapsException.OverlappingShift.StartTime.ToLocalTime();
                    HandleError(
                        string.Format(UserMessages.ShiftOverlapsWithCurrentEmployeeShift,
                            overlappingStartTime),
                        shiftOverlapsException);
                    }
                else
                {
                    var overlappingStartTime = shiftOverlapsException.OverlappingShift.StartTime.ToLocalTime();
                    // The start time fills {0} and the end time fills {1}. For a shift stored as
                    // 14:00 to 22:00 UTC, a machine at UTC-5 shows 09:00 and 17:00.
                    var overlappingEndTime = shiftOverlapsException.OverlappingShift.EndTime.ToLocalTime();
                    HandleError(
                        string.Format(UserMessages.ShiftOverlapsWithEmployeeShifts,
                            overlappingStartTime,
                            overlappingEndTime),
                        shiftOverlapsException);
                }
            }
            catch (ServerRequestTimeoutException serverRequestTimeoutException)
            {
                HandleError(UserMessages.CommunicationWithServerTimedOut, serverRequestTimeoutException);
            }
            catch (SplitOrderAlreadyCreatedException splitOrderAlreadyCreatedException)
            {
                HandleError(UserMessages.SplitOrderAlreadyCreated, splitOrderAlreadyCreatedException);
            }
            catch (TableAlreadySeatedException tableAlreadySeatedException)
            {
                HandleError(UserMessages.TableAlreadySeated, tableAlreadySeatedException);
            }
            catch (TableHasOpenOrdersException tableHasOpenOrdersException)
            {
                HandleError(UserMessages.TableHasOpenOrders, tableHasOpenOrdersException);
            }
            catch (TableOpenException tableOpenException)
            {
                HandleError(UserMessages.TableAlreadyOpen, tableOpenException);
            }
            catch (TenderNotActiveException tenderNotActiveException)
            {
                HandleError(UserMessages.TenderNotActive, tenderNotActiveException);
            }
            catch (TooManyItemsException tooManyItemsEx)
            {
                HandleError(UserMessages.TooManyItemsSelected, tooManyItemsEx);
            }
            catch (ValidationException validationEx)
            {
                // The text is chosen by GetValidationMessage from the exception's ErrorCode, so
                // two ValidationExceptions can show different messages depending on their codes.
                HandleError(GetValidationMessage(validationEx.ErrorCode), validationEx);
            }
            catch (StateValidationException stateValidationEx)
            {
                // State validation errors use a separate lookup, StateValidationUserMessage.Get,
                // keyed by their own ErrorCode.
                HandleError(StateValidationUserMessage.Get(stateValidationEx.ErrorCode), stateValidationEx);
            }
            catch (InvalidSessionException invalidSessionEx)
            {
                HandleError(UserMessages.ServerSessionEnded, invalidSessionEx);
            }
            catch (RequestTimeoutException requestTimeoutException)
            {
                // ServerRequestTimeoutException, RequestTimeoutException and
                // HubRequestTimeoutException are three separate types, caught in separate clauses,
                // that all show the same resource message.
                HandleError(UserMessages.CommunicationWithServerTimedOut, requestTimeoutException);
            }
            catch (HubRequestTimeoutException requestTimeoutException)
            {
                HandleError(UserMessages.CommunicationWithServerTimedOut, requestTimeoutException);
            }
            catch (TransportDisconnectedException transportDisconnectedException)
            {
                HandleError(UserMessages.ConnectionToServerLost, transportDisconnectedException);
            }
            catch (TerminalNotConnectedException terminalNotConnectedException)
            {
                // The terminal comes from Settings.Terminals, and its Name fills {0} and its
                // Number fills {1}. The order-lock clause uses this.Terminals instead.
                Terminal terminal = Settings.Terminals.GetById(terminalNotConnectedException.TerminalId);
                HandleError(String.Format(UserMessages.TerminalNotConnected, terminal.Name, terminal.Number), terminalNotConnectedException);
            }
            catch (UnexpectedException unexpectedException)
            {
                // UnexpectedException is the last clause. Like the frontend service clause, it
                // passes RemoteReport, and its text comes from UserMessage.GetForException.
                // Exception types not named in this list, including plain Exception, are not
                // caught here.
                HandleError(UserMessage.GetForException(unexpectedException), unexpectedException, HandleErrorOptions.RemoteReport);
            }

        }

        /// <summary>
        /// Finds the number of a public till that is not checked out and whose cash drawer belongs
        /// to the terminal this client runs on.
        /// </summary>
        private int GetPublicTillNumberIfAvailable()
        {
            // 0 is returned unchanged when Tills is empty or no till passes every check.
            int publicTillNumber = 0;
            // Every till is visited and there is no early exit. Each qualifying public till
            // on this terminal assigns the result again, so the last one in enumeration order
            // decides what is returned.
            foreach (KeyValuePair<int, Till> entry in Tills)
            {
                Till currentTill = entry.Value;

                // A till is considered only when it is public and not checked out. Private tills
                // and checked-out public tills are skipped before any drawer lookup.
                if (currentTill.IsPublic && !currentTill.CheckedOut)
                {
                    // The drawer is found by the till's CashDrawerId so that its TerminalId can be
                    // compared with CurrentTerminal.Id. For example, a till whose drawer is on
                    // terminal 2 is kept when CurrentTerminal.Id is 2 and ignored when it is 3.
                    CashDrawer drawer = CashDrawers.GetById(currentTill.CashDrawerId);
                    // The dictionary key, not a property of the till, is used as the till number.
                    // A public till whose drawer is on another terminal leaves the result as it is.
                    if (CurrentTerminal.Id == drawer.TerminalId)
                    {
                        publicTillNumber = entry.Key;
                    }
                }
            }
            // With tills keyed 1 (private), 3 (public, open, drawer on this terminal) and 6
            // (public, checked out), only till 3 passes, so the method returns 3.
            return publicTillNumber;
        }

        /// <summary>
        /// Looks up a till by number and returns it when found. Otherwise it returns null, after an
        /// optional message box, so every caller has to handle a null result.
        /// </summary>
        private Till GetTillAndPromptIfDoesntExist(int tillNumber, bool showUIDialogs)
        {
            Till till = Tills.GetByNumber(tillNumber);

            // A found till is returned at once, and no dialog is shown.
            if (till != null)
                return till;

            // When showUIDialogs is false, the miss is silent, and only the null return reports
            // it.
            if (showUIDialogs)
            {
                // The box text joins three parts with spaces: the TillNumber resource, the number
                // as formatted by TillHelper.GetDisplayableTillNumber, and the CouldNotBeFound
                // resource.
                PosClientMessageBox.Show(UserMessages.TillNumber +
                                     " " +
                                     TillHelper.GetDisplayableTillNumber(tillNumber) +
                                     " " +
                                     UserMessages.CouldNotBeFound);
            }

            // Null here means the number matched no till, whether or not a dialog was shown.
            return null;
        }
    }
}
