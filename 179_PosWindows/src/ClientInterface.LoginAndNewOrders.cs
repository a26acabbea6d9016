/*
 * Client-side operations for a terminal: most methods build a request object and send it with
 * MakeRequest inside ExceptionProtect, then read or update the locally held state. Some of them
 * (making a combo, moving items, creating an order or a tab) then call WaitForStateChange with a
 * condition on that state, such as a new order id appearing or an entry being cleared. LockObject
 * guards the current employee fields and the drawing of new ids from _orderIdGenerator, which
 * Initialize creates. That means NewOrder, NewParty and NewTab depend on Initialize having run
 * first. Other methods answer questions about tills, jobs, displays and terminals from local
 * state, and one maps external pay-at-table transaction data into payment objects.
 */
using PaymentSource = Pos.State.Ordering.PaymentSource;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Syrator;
using Syrator.Credit;
using Syrator.Services;
using Pos.Client;
using Pos.Clients;
using Pos.DataStructures;
using Pos.Exceptions;
using Pos.Historical;
using Pos.InStoreClientService.Data;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using Pos.Utilities;
using Pos.Windows.Connectivity;
using Pos.Windows.SignalR.Logging;
using Pos.InStoreClientService.Message;
using Pos.State.Terminal;
using Pos.InStoreClientServiceProxy;
using Syrator.Extensions;

#pragma warning disable SA1629 // Documentation lines should end with a period.

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface
    {
        /// <inheritdoc cref="IClientInterface"/>
        public void HoldItems(long orderId, IdList orderItemIds, byte minutes)
        {
            // The hold request is sent as is; unlike MakeCombo, no local validation runs first and
            // nothing waits for the state to change afterwards.
            var request = new HoldItemsRequest(orderId, orderItemIds, minutes);
            ExceptionProtect(() => MakeRequest(req => PosService.HoldItems(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void Initialize(TerminalType terminalType)
        {
            // These fields feed later calls. The logger is wrapped in Lazy, so the logger factory
            // is resolved only on first use. If PosApp.ServiceProvider is null, the ?. yields null
            // and _logManager stays null.
            _terminalType = terminalType;
            _logger = new Lazy<ILogger<ClientInterface>>(() => Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<ClientInterface>());
            _logManager = (ISignalRLogManager)PosApp.ServiceProvider?.GetService(typeof(ISignalRLogManager));
            _orderIdGenerator = new OrderIdGenerator(this);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsCurrentEmployeeCheckedOut()
        {
            // A null from IsEmployeeCheckedOut means the employee has no tills, and ?? true counts
            // that as checked out. For example, an employee whose TillNumbers list is empty gives
            // null, so this returns true.
            return IsEmployeeCheckedOut(CurrentEmployeeId) ?? true;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsCurrentEmployeeAssignedATill()
        {
            var employee = GetEmployeeState(CurrentEmployeeId);
            // An unknown employee, a null till list or an empty till list gives false; one or more
            // assigned tills gives true.
            return employee?.TillNumbers == null || employee.TillNumbers.Count == 0 ? false : true;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsCurrentEmployeeSelfBanking()
        {
            return IsEmployeeSelfBanking(CurrentEmployeeId);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool? IsEmployeeCheckedOut(int employeeId)
        {
            // There are three outcomes. It returns null when no tills are assigned, false as soon
            // as any assigned till is not checked out, and true only when every till is. For
            // example, tills 1 and 2 with only till 1 checked out gives false at till 2.
            var employee = GetEmployeeState(employeeId);

            if (employee?.TillNumbers == null || employee.TillNumbers.Count == 0)
            {
                return null;
            }

            foreach (var tillNumber in employee.TillNumbers)
            {
                if (!Tills.GetByNumber(tillNumber).CheckedOut)
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsEmployeeSelfBanking(int employeeId)
        {
            // An employee with no current job is treated as not self-banking.
            return GetCurrentJob(employeeId)?.SelfBanking ?? false;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsOrderConfirmationDisplayClaimableForCurrentTerminal(int ocdId)
        {
            var ocd = GetOrderConfirmationDisplay(ocdId);
            // The current terminal must be listed in the display's claimable ids, and an unknown
            // display id gives false.
            return ocd != null && ocd.ClaimableTerminalIds.Exists(t => t == CurrentTerminalId);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public IOrderConfirmationDisplay GetOrderConfirmationDisplay(int id)
        {
            // This is a linear search over the displays in state, giving null when no display has
            // the id.
            return GetOrderConfirmationDisplayState().OrderConfirmationDisplays.FirstOrDefault(o => o.Id == id);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public IOrderConfirmationDisplays GetOrderConfirmationDisplays()
        {
            return GetOrderConfirmationDisplayState().OrderConfirmationDisplays;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsCurrentTerminalClaimingOcd(int ocdId)
        {
            var ocd = GetOrderConfirmationDisplay(ocdId);
            // For an unknown display, ?. yields null, and comparing that with the terminal id
            // gives false.
            return ocd?.ClaimedTerminalId == CurrentTerminalId;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsTerminalExcludedFromTopology()
        {
            return IsTerminalExcludedFromTopology(CurrentTerminalId);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool IsTerminalExcludedFromTopology(int terminalId)
        {
            // With no terminals loaded at all, nothing counts as excluded.
            if (!Terminals.Any())
            {
                return false;
            }

            var terminal = Terminals.Values.FirstOrDefault(x => !x.IsDeleted && x.Id == terminalId);

            // Once terminals are known, an id that is missing or belongs to a deleted terminal
            // counts as excluded.
            if (terminal == null)
            {
                return true;
            }

            // Only register terminals carry their own exclusion flag; every other terminal type is
            // treated as included.
            if (terminal is RegisterTerminal registerTerminal)
            {
                return registerTerminal.ExcludeFromTopology;
            }

            return false;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public bool LoadTerminalStatuses()
        {
            // The request runs through the register connection's error handler. A false result
            // from the handler, or a null reply, makes the method return false without touching
            // state.
            var connection = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IConnectionManager>(true).GetConnection(ConnectionPreference.RegisterConnection);

            GetTerminalStatusesReply reply = null;
            if (!connection.ConnectionRunner.ExecuteAndHandleConnectionErrors(() =>
            {
                reply = MakeRequest<GetTerminalStatusesRequest, GetTerminalStatusesReply>(req => PosService.GetTerminalStatuses(req), new GetTerminalStatusesRequest());
            }) || reply == null) return false;

            // Each returned status is written into that terminal's state by id, and terminals left
            // out of the reply keep their previous status.
            foreach (var status in reply.TerminalStatuses)
            {
                State.GetTerminalState(status.Id).Status = status.Status;
            }

            return true;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void LockParty(long partyId)
        {
            var request = new LockPartyRequest(partyId);
            ExceptionProtect(() => MakeRequest(req => PosService.LockParty(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public LoginResult Login(LoginType type, string password, bool authenticateOnly = false)
        {
            // Only the encrypted bytes go into the request; the byte-array overload does the rest.
            var encryptedPassword = Encryptor.Encrypt(password);
            return Login(type, encryptedPassword, authenticateOnly);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public LoginResult Login(LoginType type, byte[] credentials, bool authenticateOnly = false)
        {
            var request = new LoginRequest(type, credentials, authenticateOnly);

            LoginResult loginResult = null;
            ExceptionProtect(() => loginResult = MakeRequest(req => PosService.Login(req), request));

            // Authenticate-only logins check the credentials without changing who is logged in on
            // this terminal. A failed request leaves loginResult null, which is not a success.
            if (loginResult?.Status == LoginStatus.Success && !authenticateOnly)
            {
                // CurrentEmployeeId and the login type are set together under the lock, so readers
                // holding the same lock never see one without the other.
                lock (LockObject)
                {
                    CurrentEmployeeId = loginResult.EmployeeId;
                    _currentEmployeeLoginType = type;
                }
            }

            return loginResult;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void LogoutUser(int employeeId)
        {
            // The logout request is sent first. The local session is then cleared under the lock,
            // and the diagnostic messages bracket the wait for that lock.
            var request = new LogoutRequest(employeeId);

            LogDiagnostic("In LogoutUser, before making logout request");

            ExceptionProtect(() => MakeRequest(req => PosService.LogOut(req), request));

            LogDiagnostic("In LogoutUser, after make logout request and before get lock;");

            lock (LockObject)
            {
                LogDiagnostic($"In {nameof(LogoutUser)}, after get lock - {nameof(CurrentEmployeeId)} changed from {CurrentEmployeeId} to 0;");

                // The employee id, the login type and the session lane override are reset
                // together, so no later call inherits the lane chosen in this session.
                CurrentEmployeeId = 0;
                _currentEmployeeLoginType = null; // Depersist current user
                _sessionLaneIdOverride = null;
            }

            OrderListToggled = false;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public CustomerDictionary LookupCustomer(string searchString, int rowCount)
        {
            var request = new LookupCustomerRequest(searchString, rowCount);
            LookupCustomerReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(req => PosService.LookupCustomer(req), request));
            // This returns null when the protected request did not assign a reply.
            return reply?.Customers;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void MakeCashDrawerPublic(int cashDrawerId, decimal dStartingBank, int terminalId)
        {
            // The drawer assignment is checked under the lock before the request is built, so if
            // the check throws, the request is never sent; ExceptionProtect wraps both steps.
            void action()
            {
                lock (LockObject)
                {
                    VerifyDrawerAssignmentValid(cashDrawerId, true, 0, terminalId);
                }

                var request = new MakeCashDrawerPublicRequest(cashDrawerId, dStartingBank, terminalId);
                MakeRequest(req => PosService.MakeCashDrawerPublic(req), request);
            }

            ExceptionProtect(action);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void MakeCombo(long orderId, OrderItem compositeItem, List<OrderItem> componentItems)
        {
            // Arguments are guarded and the validator runs before anything is sent.
            Guard.ArgumentNotNull(compositeItem, nameof(compositeItem));
            Guard.ArgumentNotNullOrEmpty(componentItems, nameof(componentItems));

            new MakeComboValidator(CurrentTerminalId, CurrentEmployeeId, orderId, componentItems, this, this).Execute();

            var request = new MakeComboRequest(orderId, compositeItem, componentItems);
            // The entry count is captured before the request. CheckForCombo uses it to find where
            // the new composite and component entries should have been appended.
            var order = Orders.GetById(orderId);

            // Save the original orderlength so we can check if our order has changed
            var originalOrderLength = order.Entries.Count;

            ExceptionProtect(() => MakeRequest(req => PosService.MakeCombo(req), request));

            // Wait until our order has been updated at the register...
            WaitForStateChange(() =>
            {
                if (CheckForCombo(orderId, originalOrderLength, compositeItem, componentItems))
                {
                    // Successful combo... get out of here
                    return true;
                }

                return false;
            }, $"{nameof(MakeCombo)} [OrderId:{orderId}, OrderItem:{compositeItem.Id}]");
        }

        /// <summary>
        /// This is the condition MakeCombo polls: it tests whether the order now holds the expected
        /// combo layout. New components (Id == -1) must appear right after the composite, in the
        /// order given. Existing components are found by id and must point at the new composite.
        /// For example, with an original length of 5 and components with ids -1, -1 and 42, the
        /// order needs at least 5 + 2 + 1 = 8 entries. The composite sits at index 5, the new
        /// components at 6 and 7, and entry 42 must have CompositeOrderItemId equal to the
        /// composite's Id.
        /// </summary>
        private bool CheckForCombo(long orderId, int originalOrderLength, OrderItem compositeItem, List<OrderItem> componentItems)
        {
            var order = Orders.GetById(orderId);

            // Make sure the order has grow by the number of componentItems + 1 compositeItem
            if (order.Entries.Count < originalOrderLength + componentItems.Count(it => it.Id == -1) + 1)
            {
                return false;
            }

            // Get the composite item
            var orderItem = order.Entries[originalOrderLength] as OrderItem;
            // The first appended entry must be an OrderItem for the same catalog item as the
            // requested composite.
            if (orderItem == null || orderItem.ItemId != compositeItem.ItemId)
            {
                return false;
            }

            // This is position where the first component item should be
            var componentIndex = 1;

            // Loop through the component items
            foreach (var componentItem in componentItems)
            {
                // If the id is -1, we already know this component item doesn't already exist in the order
                if (componentItem.Id == -1)
                {
                    // See if it is at where we expect it to be
                    var componentOrderItem = order.Entries[originalOrderLength + componentIndex++] as OrderItem;
                    if (componentOrderItem == null)
                    {
                        return false;
                    }

                    if (!CompareComponentItems(componentOrderItem, componentItem))
                    {
                        return false;
                    }
                }
                else
                {
                    // The item already exists in the order, so just make sure they line up
                    var componentOrderItem = order.Entries.GetById(componentItem.Id, CurrentStateVersion) as OrderItem;
                    if (componentOrderItem == null)
                    {
                        return false;
                    }

                    if (!CompareComponentItems(componentOrderItem, componentItem))
                    {
                        return false;
                    }

                    // Only components that already existed are checked for their link to the
                    // composite; appended ones are matched by position alone.
                    if (componentOrderItem.CompositeOrderItemId != orderItem.Id)
                    {
                        return false;
                    }
                }
            }

            // If we got here, must be good...
            return true;
        }

        /// <summary>
        /// Two items match when both ItemId and CompositeComponentId agree; every other field is
        /// ignored.
        /// </summary>
        private bool CompareComponentItems(OrderItem item1, OrderItem item2)
        {
            if (item1.ItemId != item2.ItemId)
            {
                return false;
            }

            if (item1.CompositeComponentId != item2.CompositeComponentId)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public IPayment MapFromExternalPaymentData(object externalTransactionData, string externalReferenceNumber, PayAtTableType vendor, Tender tender, int tillNumber, int employeeId, NameValuePairs additionalData)
        {
            // Only BraraVo TransactionDetailData is mapped. Any other vendor or data type gives
            // null.
            if (externalTransactionData == null)
            {
                return null;
            }

            IPayment payment = null;
            // tipAmount starts at 0 because the || chain below can skip its TryParse.
            decimal tipAmount = 0;

            if (vendor == PayAtTableType.BraraVo)
            {
                // Braravo returns a TransactionDetailData object with cc and gift data. 
                if (externalTransactionData is Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model.TransactionDetailData transactionDetail)
                {
                    // quick check to see if it is even worth trying to parse info from TransactionDetailData
                    var hasBadData = !decimal.TryParse(transactionDetail.TransactionAmount, out var transactionAmount);
                    // Each || short-circuits, so after the first failed check the later TryParse
                    // calls never run. If TransactionAmount fails to parse, transactionAmount is 0
                    // and tipAmount is never parsed and stays 0, and the amount check below also
                    // flags the data.
                    hasBadData = hasBadData || !decimal.TryParse(transactionDetail.TipAmount, out tipAmount);
                    hasBadData = hasBadData || string.IsNullOrWhiteSpace(transactionDetail.TransactionIdentifier);
                    hasBadData = hasBadData || string.IsNullOrWhiteSpace(externalReferenceNumber);

                    // BraraVo may still have a tipAmount of 0, and tip can never be a negative number
                    if (transactionAmount <= .00M || tipAmount < .00M)
                    {
                        hasBadData = true;
                    }

                    // The masked number is computed even for bad data. It is passed to credit and
                    // debit payments, while gift card payments receive the full CardNumber.
                    MaskCreditCardNumber(transactionDetail.CardNumber, out string maskedCardNumber);

                    // Bad data leaves payment null, so the caller gets null rather than an error.
                    if (!hasBadData)
                    {
                        // Tender types other than credit card, gift card and debit match no case
                        // and leave payment null.
                        switch (tender.Type)
                        {
                            case TenderType.CreditCard:
                                // Every payment created here is marked with
                                // PaymentSource.PayAtTable and stamped with the current
                                // BusinessDate and DateTime.UtcNow.
                                payment = new CreditCardPayment(
                                    0,
                                    tender.Id,
                                    tillNumber,
                                    transactionAmount,
                                    tipAmount,
                                    transactionDetail.ApprovalCode,
                                    externalReferenceNumber,
                                    transactionDetail.TransactionIdentifier, // transaction token
                                    string.Empty, 
                                    BusinessDate,
                                    DateTime.UtcNow,
                                    employeeId,
                                    MerchantAccountType.Credit,
                                    true,
                                    tender.CardType,
                                    transactionDetail.CustomerName,
                                    0,
                                    string.Empty,
                                    false,
                                    null,
                                    transactionDetail.CustomerTokenNumber, // pan
                                    transactionDetail.CardExpiryDate,
                                    additionalData,
                                    maskedCardNumber,
                                    null,
                                    null,
                                    PaymentSource.PayAtTable);
                                break;
                            case TenderType.GiftCard:
                                // Besides the full card number, the gift card payment takes its
                                // balance from the transaction detail.
                                payment = new GiftCardPayment(
                                    0,
                                    tender.Id,
                                    tillNumber,
                                    transactionAmount,
                                    tipAmount,
                                    transactionDetail.ApprovalCode,
                                    externalReferenceNumber,
                                    BusinessDate,
                                    DateTime.UtcNow,
                                    transactionDetail.CardNumber,
                                    decimal.Parse(transactionDetail.BalanceAmount), // get balance from gift card to prevent multiple log of gift card balance on payment
                                    employeeId,
                                    MerchantAccountType.Credit,
                                    true,
                                    0,
                                    additionalData,
                                    null, // customerName unavailable in TransactionDetailData
                                    transactionDetail.CardExpiryDate,
                                    null,
                                    PaymentSource.PayAtTable);
                                break;
                            case TenderType.Debit:
                                payment = new DebitPayment(
                                    0,
                                    tender.Id,
                                    tillNumber,
                                    transactionAmount,
                                    tipAmount,
                                    transactionDetail.ApprovalCode,
                                    BusinessDate,
                                    DateTime.UtcNow,
                                    employeeId,
                                    true,
                                    transactionDetail.CustomerName,
                                    transactionDetail.CardExpiryDate,
                                    additionalData,
                                    maskedCardNumber,
                                    transactionDetail.CustomerTokenNumber,
                                    PaymentSource.PayAtTable);
                                break;
                        }
                    }
                }
            }

            return payment;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void MaskCreditCardNumber(string unmasked, out string masked)
        {
            // masking: XXXXXXXXXXXX1234
            // total length of card data (unmasked): 16 or 19, but we don't know how many characters
            // The last 4 characters are the only ones supported to display, and others will be replaced with an X character
            // If unsure of the masking pattern, just return the unmasked string
            // The masked string is intended to be used for receipt printing only
            masked = string.Empty;

            // Null, empty or whitespace input leaves masked as an empty string.
            if (!string.IsNullOrWhiteSpace(unmasked))
            {
                // For example, a 16-character "1234567890123456" becomes twelve X characters
                // followed by "3456". Input of four characters or fewer is returned unchanged,
                // because there is nothing left to hide.
                if (unmasked.Length > 4)
                {
                    var lastFourChars = unmasked.Substring(unmasked.Length - 4, 4);
                    masked = new string('X', unmasked.Length - 4) + lastFourChars;
                }
                else
                {
                    masked = unmasked;
                }
            }
        }

        internal void ModifyOrderAdditionalData(ModifyOrderAdditionalDataRequest.ModificationType modType, long orderId, string key, string value)
        {
            var request = new ModifyOrderAdditionalDataRequest(modType, orderId, key, value);
            // The modification type, key and value are sent as one request; nothing waits for the
            // state to change.
            ExceptionProtect(() => MakeRequest(req => PosService.ModifyOrderAdditionalData(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        [Obsolete]
        public void ModifyOrderItem(long orderId, int orderItemId, OrderItemModifiers modifiers, bool resetIds)
        {
            // resetIds is passed through to the request unchanged.
            var request = new ModifyOrderItemRequest(orderId, orderItemId, modifiers, resetIds);
            ExceptionProtect(() => MakeRequest(req => PosService.ModifyOrderItem(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void MoveItems(long fromOrderId, long toOrderId, IdList orderItemsIds, IdList orderGiftCardIds)
        {
            var request = new MoveItemsRequest(fromOrderId, toOrderId, orderItemsIds, orderGiftCardIds);

            // Get the last item/giftcard so we know when this operation has completed
            var order = Orders.GetById(fromOrderId);
            // The completion marker is the last gift card when any gift cards are being moved, and
            // otherwise the last order item. It is looked up at the current state version before
            // the request is sent.
            var lastEntry = orderGiftCardIds.Count > 0 ?
                order.Entries.GetById(orderGiftCardIds[orderGiftCardIds.Count - 1], CurrentStateVersion) :
                order.Entries.GetById(orderItemsIds[orderItemsIds.Count - 1], CurrentStateVersion);

            ExceptionProtect(() => MakeRequest(req => PosService.MoveItems(req), request));

            // Wait for the move to complete...
            WaitForStateChange(() =>
            {
                // The wait polls the captured entry object: a gift card entry counts as done once
                // Deleted, and an item once Cleared.
                if (lastEntry.Type == OrderEntryType.GiftCardItem)
                {
                    return lastEntry.Deleted;
                }
                else
                {
                    return ((OrderItem)lastEntry).Cleared;
                }
            }, $"{nameof(MoveItems)} [FromOrderId:{fromOrderId}, ToOrderId:{toOrderId}]");
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void MoveParty(long partyId, IdList tableIds)
        {
            var request = new MovePartyRequest(partyId, tableIds);
            // The party and table ids are sent as given; no local lookup or validation runs first.
            ExceptionProtect(() => MakeRequest(req => PosService.MoveParty(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void NameOrder(long orderId, string name)
        {
            var request = new NameOrderRequest(orderId, name);
            ExceptionProtect(() => MakeRequest(req => PosService.NameOrder(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public void NameParty(long partyId, string name)
        {
            var request = new NamePartyRequest(partyId, name);
            ExceptionProtect(() => MakeRequest(req => PosService.NameParty(req), request));
        }

        /// <inheritdoc cref="IClientInterface"/>
        public Guid NewCustomer(Customer customer)
        {
            var request = new NewCustomerRequest(customer);
            NewCustomerReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(req => PosService.NewCustomer(req), request));
            return reply?.CustomerId ?? Guid.Empty;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public long NewOrder()
        {
            // Lane 0 means the current lane, which the full overload resolves.
            return NewOrder(0);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public long NewOrder(int laneId)
        {
            // An absent pickup time is given as DateTime.MinValue and absent customer details as
            // empty strings.
            return NewOrder(laneId, DateTime.MinValue, string.Empty, string.Empty, string.Empty);
        }

        /// <inheritdoc cref="IClientInterface"/>
        public long NewOrder(int laneId, DateTime pickupTime, string customerName, string customerPhone, string customerEmail)
        {
            NewOrderReply reply = null;
            long orderId = 0;
            var isTraining = false;

            ExceptionProtect(() =>
            {
                NewOrderRequest request;

                // Lock so we don't generate the same id
                lock (LockObject)
                {
                    // This check happens inside the lock, so the lane is resolved and the capacity
                    // check runs under the same lock as the id generation.
                    if (laneId == 0)
                    {
                        laneId = CurrentLaneId;
                    }

                    // The training flag comes from the current employee's job. With no employee,
                    // or no job found for the job id, it stays false.
                    var employee = CurrentEmployeeState;
                    if (employee != null)
                    {
                        var job = Settings.Jobs.GetById(employee.CurrentJob.JobId);
                        isTraining = job?.Training ?? isTraining;
                    }

                    // The capacity check applies only to a known lane; an unknown lane id skips
                    // it. Open orders are counted for the same training kind, so training and live
                    // orders are counted apart.
                    var lane = Lanes.GetById(laneId);
                    if (lane != null)
                    {
                        var laneState = GetLaneState(laneId);
                        // For example, with a lane MaximumSize of 10 and 10 open orders of the
                        // same kind, the lane status is logged and LaneFullException is thrown
                        // inside the protected block.
                        if (laneState.GetOpenOrderCount(isTraining) >= lane.MaximumSize)
                        {
                            LogLaneStatus(laneId, laneState);
                            throw new LaneFullException();
                        }
                    }

                    // Generate a locally unique id
                    orderId = _orderIdGenerator.GetNext();
                }

                // The request carries the locally drawn id and a fresh Guid. The reply's OrderId
                // then replaces the local id, and that is the id awaited in state and returned.
                request = new NewOrderRequest(laneId, Guid.NewGuid(), orderId, isTraining, pickupTime, customerName, customerPhone, customerEmail);
                reply = MakeRequest(req => PosService.NewOrder(req), request);

                orderId = reply.OrderId;
            });

            // A null reply means the protected block did not finish the request, so 0 is returned
            // without waiting.
            if (reply == null)
            {
                return 0;
            }

            // Wait for the order to show up in state...
            WaitForStateChange(() =>
            {
                // The method returns only after the order with the reply's id is present in
                // Orders.
                return Orders.ContainsKey(orderId);
            }, $"{nameof(NewOrder)} [OrderId:{orderId}]");


            return orderId;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public long NewParty(string name, int guestCount)
        {
            // Parties draw their ids from the same generator as orders, under the same lock.
            NewPartyReply reply = null;
            long partyId = 0;

            ExceptionProtect(() =>
            {
                // Lock so we don't generate the same id
                lock (LockObject)
                {
                    partyId = _orderIdGenerator.GetNext();
                }

                var request = new NewPartyRequest
                {
                    PartyId = partyId,
                    Name = name,
                    GuestCount = guestCount
                };

                // The reply's PartyId overrides the locally drawn one. Unlike NewOrder and NewTab,
                // nothing waits for the party to appear in state.
                reply = MakeRequest(req => PosService.NewParty(req), request);
                partyId = reply.PartyId;
            });

            if (reply == null)
            {
                return 0;
            }

            return partyId;
        }

        /// <inheritdoc cref="IClientInterface"/>
        public long NewTab(string name = "", int guestCount = 0)
        {
            NewTabReply reply = null;
            long partyId = 0;

            ExceptionProtect(() =>
            {
                // Lock so we don't generate the same id
                lock (LockObject)
                {
                    partyId = _orderIdGenerator.GetNext();
                }

                // Unlike NewOrder, the wait for the tab to appear in Parties runs inside the
                // protected block, right after the reply's id is taken.
                var request = new NewTabRequest(Guid.NewGuid(), partyId, name, guestCount);
                reply = MakeRequest(req => PosService.NewTab(req), request);
                partyId = reply.PartyId;

                // Wait for the tab to show up in state...
                WaitForStateChange(() =>
                {
                    return Parties.ContainsKey(partyId);
                }, $"{nameof(NewTab)} [Name:{name}, PartyId:{partyId}]");
            });

            // A null reply means the request did not complete, and 0 is returned.
            if (reply == null)
            {
                return 0;
            }

            return partyId;
        }
    }
}
