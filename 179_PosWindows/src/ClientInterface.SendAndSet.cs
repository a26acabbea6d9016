/*
 * Sends order, party, employee and setup changes from this client to the in-store service. Each
 * method builds a request message and passes it to MakeRequest inside ExceptionProtect, with a
 * 60000 timeout. Many methods then call WaitForStateChange with a predicate over the local Orders,
 * Parties or employee state, plus a label for the wait. When a method reads local state before
 * sending, it reads it under LockObject and keeps the value the predicate compares against, such
 * as an order's LastSendTime. Some methods run a validator's Execute before any request is built.
 * SendOrderForPayAtTable instead checks the order locally, sends it, and hands its sendable items
 * to an external kitchen manager.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Pos.Exceptions;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientServiceProxy;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Security;
using Pos.Settings;
using Pos.Synchronization;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos;
using Pos.Clients;
using InStoreClientService = Pos.InStoreClientService;
using InStoreClientServiceProxy = Pos.InStoreClientServiceProxy;
using ChangesetService.Contracts.ChangesetPackage;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Message = Pos.InStoreClientService.Message;

namespace Pos.Windows
{
    /// <summary>
    /// This is the public interface for all clients that use the in store client service.
    /// </summary>
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        #region Implementation of IClientInterface

        /// <summary>
        /// Runs a chain of guard checks that log and return instead of throwing. It then releases
        /// an unfired future order, sends the order, and totals it with the external kitchen
        /// manager. A ClientException from ReleaseItems or SendOrder is caught and logged, and the
        /// method returns without reaching the kitchen step.
        /// </summary>
        public void SendOrderForPayAtTable(int deviceEmployeeId, long orderId)
        {
            var order = Orders.GetById(orderId);
            if (order == null)
            {
                _logger.Value?.LogError($"Order ({orderId}) was not found.");
                return;
            }

            // These checks reject an order with deferred items, unselected modifiers or
            // unfulfilled combos before anything is released or sent, so a rejected order leaves
            // no partial state behind.
            if (OrderHasDeferredOrderItems(order, false))
            {
                _logger.Value?.LogError($"Order ({orderId}) has deferred order items.");
                return;
            }

            // Modifiers are checked only when Options.Ordering.AllowDeferredModifiers is off. With
            // the option on, an order with unselected modifiers passes this step.
            if (!Options.Ordering.AllowDeferredModifiers && !AllItemModifiersHaveBeenSelected(order, false))
            {
                _logger.Value?.LogError($"Order ({orderId}) has deferred modifiers and settings don't allow it to.");
                return;
            }

            if (!VerifyAllCombosAreFulfilled(order, false))
            {
                _logger.Value?.LogError($"Order ({orderId}) has combos that are not fulfilled.");
                return;
            }

            if (order.Closed)
            {
                _logger.Value?.LogError($"Order ({orderId}) has combos that are not fulfilled.");
                return;
            }

            // The ?? false treats an order with no FutureOrder data as not being edited, so
            // ordinary orders pass this check.
            if (order.FutureOrder?.IsBeingEdited ?? false)
            {
                _logger.Value?.LogError($"Order ({orderId}) is a future order and is being edited.");
                return;
            }
            
            // A future order that has not been fired has its items released before the send. If
            // release throws a ClientException, the method stops here and SendOrder is never
            // called.
            if (order.IsFutureOrder && !order.IsFired)
            {
                try
                {
                    ReleaseItems(deviceEmployeeId, order.Id, true, false);
                }
                catch (ClientException ex)
                {
                    _logger.Value?.LogError(ex, $"Order ({orderId}) had an error while releasing its items.");
                    return;
                }
            }

            // The list is built before SendOrder runs, so it holds the items that CanSend reported
            // at that moment. The kitchen manager receives this list, not every entry in the
            // order.
            OrderItems orderItemsForKitchen = new OrderItems();

            foreach (var orderItem in order.Entries.Items)
            {
                if (orderItem.CanSend())
                {
                    orderItemsForKitchen.Add(orderItem);
                }
            }

            try
            {
                SendOrder(deviceEmployeeId, orderId, false);
            }
            catch (ClientException ex)
            {
                _logger.Value?.LogError(ex, $"Order ({orderId}) had an error while sending the order.");
                return;
            }

            string orderName = GetOrderName(order);

            // The terminal number comes from the order's own TerminalId, which may differ from the
            // terminal making this call.
            var terminalNumber = Pos.State.TerminalHelper.GetNumber(order.TerminalId, this);

            // A kitchen manager is resolved and given Initialize on every call, and Initialize
            // must run before TotalOrder.
            var kitchen = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IExternalKitchenManager>();

            kitchen.Initialize(PosWindowsClient.ClientInterface, LoggerFactory.CreateLogger<IExternalKitchenManager>());
            kitchen.TotalOrder(
                this,
                order,
                orderItemsForKitchen,
                order.SendCount,
                order.OwnerId,
                orderName,
                terminalNumber);
        }
        /// <summary>
        /// Sends the chosen items of one order to a destination. It then waits until the order's
        /// LastSendTime differs from the value captured before the request.
        /// </summary>
        public void SendOrderItems(int invokedByEmployeeId, long orderId, int destinationId, IdList orderItemIds)
        {
            Order order = null;
            var lastSendTime = DateTime.MinValue;

            ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    order = Orders.GetById(orderId);
                    // When the order is not a future order, has no sendable and not held items,
                    // and is not being edited, no request is made. This return leaves only the
                    // lambda, so WaitForStateChange still runs afterwards with lastSendTime left
                    // at DateTime.MinValue.
                    if (!order.IsFutureOrder && !order.HasSendableAndNotHeldItems() && !order.IsEditing)
                    {
                        return;
                    }

                    if (order.Refund)
                    {
                        throw new CannotSendRefundException();
                    }

                    // Captured under the lock, before the request goes out, so the wait compares
                    // against the value from before the send.
                    lastSendTime = order.LastSendTime;
                }

                var request = new Message.SendOrderItemsRequest(orderId, destinationId, orderItemIds);

                MakeRequest(r =>
                {
                    // The invoking employee is placed on the request inside the callback passed to
                    // MakeRequest, just before PosService.SendOrderItems is called.
                    r.EmployeeId = invokedByEmployeeId;
                    PosService.SendOrderItems(r, 60000);
                }, request);
            });

            WaitForStateChange(
                () =>
                {
                    // NOTE this function is here only to make sure the client gets a response ack from the server
                    return order.LastSendTime != lastSendTime;
                },
                $"SendOrderItems [OrderId:{orderId}]");
        }

        /// <summary>
        /// Sends every order of a party in one request, but waits on only one order: the
        /// lowest-numbered one that is a future order or has sendable, not held items. A refund
        /// among those orders throws CannotSendRefundException before any request is built.
        /// </summary>
        public void SendParty(long partyId)
        {
            Order firstOrder = null;
            var lastSendTime = DateTime.MinValue;

            ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    var party = Parties.GetById(partyId);
                    // Orders are visited in Number order, so the first qualifying order is the one
                    // watched. For example, with orders 3 and 1 both sendable, order 1 is chosen.
                    foreach (var order in party.Orders.Values.OrderBy(p => p.Number))
                    {
                        if (!order.IsFutureOrder && !order.HasSendableAndNotHeldItems())
                        {
                            // don't wait for this order
                            continue;
                        }

                        // The refund check covers only orders that got past the skip above. A
                        // refund order with nothing sendable is skipped and does not block the
                        // party send.
                        if (order.Refund)
                        {
                            throw new CannotSendRefundException();
                        }

                        if (firstOrder == null)
                        {
                            // wait for change on the first item
                            firstOrder = order;
                            lastSendTime = order.LastSendTime;
                        }
                    }
                }

                var request = new Message.SendPartyRequest(partyId);

                MakeRequest(r => PosService.SendParty(r, 60000), request);
            });

            // If no order qualified, the request has still been made, but nothing is awaited and
            // the method returns straight away.
            if (firstOrder != null)
            {
                WaitForStateChange(
                    () =>
                    {
                        // NOTE this function is here only to make sure the client gets a response ack from the server
                        return firstOrder.LastSendTime != lastSendTime;
                    },
                    $"SendParty [PartyId:{partyId}]");
            }
        }

        /// <summary>
        /// Makes the request without reading or waiting on any local state.
        /// </summary>
        public void SendReminderEmail(long orderId)
        {
            var request = new Message.SendReminderEmailRequest(orderId);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SendReminderEmail(r, 60000), request);
                             });
        }

        /// <summary>
        /// Opens the order through GetOpenOrder rather than Orders.GetById. Unlike SendOrderItems,
        /// it does not let future or editing orders through: the request goes out only when
        /// sendable, not held items exist.
        /// </summary>
        public void SendWithDestination(long orderId, int destinationId)
        {
            Order order = null;
            var send = false;
            var lastSendTime = DateTime.MinValue;

            ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    order = GetOpenOrder(orderId);

                    if (order.HasSendableAndNotHeldItems())
                    {
                        if (order.Refund)
                        {
                            throw new CannotSendRefundException();
                        }

                        // send controls both the request and the wait. An order with nothing to
                        // send makes no request and returns at once.
                        send = true;
                        lastSendTime = order.LastSendTime;
                    }
                }

                if (send)
                {
                    var request = new Message.SendWithDestinationRequest(orderId, destinationId);

                    MakeRequest(r => PosService.SendWithDestination(r, 60000), request);
                }
            });

            if (send)
            {
                WaitForStateChange(() =>
                {
                    // NOTE this function is here only to make sure the client gets a response ack from the server
                    return order.LastSendTime != lastSendTime;
                },
                $"SendWithDestination [OrderId:{orderId}, DestinationId:{destinationId}]");
            }
        }

        /// <summary>
        /// Sends the chosen address and phone number for a delivery order. It then waits until the
        /// order's Delivery holds both, with matching ids and matching content.
        /// </summary>
        public void SetDeliveryOrder(long orderId, int addressId, CustomerAddress address, GeoCoding.GeoCoordinate addressCoordinate, int phoneNumberId, CustomerPhoneNumber phoneNumber)
        {
            var request = new Message.SetDeliveryOrderRequest(orderId, addressId, address, addressCoordinate, phoneNumberId, phoneNumber);
            // The requested address and phone number are serialized once, up front. The wait can
            // then compare them with what the order stores by their JSON text, which matches equal
            // content even when the objects differ.
            var requestedAddressSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(address);
            var requestedphoneNumberSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(phoneNumber);
            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.SetDeliveryOrder(r, 60000), request);
            });

            WaitForStateChange(
                () =>
                {
                    var order = Orders.GetById(orderId);
                    // Until both Delivery.Address and Delivery.PhoneNumber are present, the
                    // predicate reports no change.
                    if (order.Delivery?.Address == null || order.Delivery?.PhoneNumber == null)
                    {
                        return false;
                    }

                    var selectedAddressSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(order.Delivery.Address);
                    var selectedPhoneNumberSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(order.Delivery.PhoneNumber);

                    // Both the id and the serialized content must match. For example, an order
                    // already holding addressId 5 with a different street still counts as
                    // unchanged.
                    var addressSelected = order.Delivery.AddressId == addressId && requestedAddressSerialized == selectedAddressSerialized;
                    var phoneNumberSelected = order.Delivery.PhoneNumberId == phoneNumberId && requestedphoneNumberSerialized == selectedPhoneNumberSerialized;
                    return addressSelected && phoneNumberSelected;
                },
                $"SetDeliveryOrder [OrderId:{orderId}]");
        }

        public void SetEmployeeCredential(Employee employee)
        {
            var request = new Message.SetEmployeeCredentialRequest(employee);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetEmployeeCredential(r, 60000), request);
                             });
        }

        /// <summary>
        /// Sends the future order details, then waits until the stored FutureOrder data matches the
        /// request.
        /// </summary>
        public void SetFutureOrder(long orderId, string customerName, string customerPhone, string customerEmail, DateTime pickupTime, int laneId, bool isOrderBeingEdited, bool endOfDayTriggered = false)
        {
            var request = new Message.SetFutureOrderRequest(orderId, customerName, customerPhone, customerEmail, pickupTime, laneId, isOrderBeingEdited, endOfDayTriggered);
            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.SetFutureOrder(r, 60000), request);
            });

            WaitForStateChange(
                () =>
                {
                    // NOTE this function is here only to make sure the client gets a response ack from the server
                    var futureOrderData = Orders.GetById(orderId).FutureOrder;
                    // While the order has no FutureOrder data the predicate keeps returning false.
                    if (futureOrderData == null)
                    {
                        return false;
                    }

                    // Only email, phone and pickup time are compared. customerName, laneId and the
                    // edit flags are not part of the check.
                    var changed = futureOrderData.CustomerEmail == customerEmail &&
                                  futureOrderData.CustomerPhone == customerPhone &&
                                  futureOrderData.PickupTime == pickupTime;

                    return changed;
                },
                $"SetFutureOrder [OrderId:{orderId}]");
        }

        public void SetFutureOrderParameters(int minutes, bool onlineOrderingUnavailable)
        {
            var request = new Message.SetFutureOrderParametersRequest(minutes, onlineOrderingUnavailable);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetFutureOrderParameters(r, 60000), request);
                             });
        }

        public void SetGuestCount(long partyId, int guestCount)
        {
            var request = new Message.SetGuestCountRequest(partyId, guestCount);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetGuestCount(r, 60000), request);
                             });
        }

        public void SetItemNote(long orderId, int orderItemId, string note)
        {
            var request = new Message.SetItemNoteRequest(orderId, orderItemId, note);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetItemNote(r, 60000), request);
                             });
        }

        /// <summary>
        /// Runs SetLoginValidator outside ExceptionProtect, so any exception it raises reaches the
        /// caller directly, before a request is built.
        /// </summary>
        public void SetLogin(int targetEmployeeId, LoginType type, byte[] data, DateTime? consentDate)
        {
            var validator = new SetLoginValidator(_currentTerminalId, _currentEmployeeId, targetEmployeeId, type, data, Settings, State);
            validator.Execute();

            var request = new Message.SetLoginRequest(targetEmployeeId, type, data, consentDate);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetLogin(r, 60000), request);
                             });
        }

        /// <summary>
        /// Ignores a null or whitespace key. The order is read under the lock, and a missing order
        /// is logged and skipped. Otherwise the change goes through ModifyOrderAdditionalData with
        /// the Set type.
        /// </summary>
        public void SetOrderAdditionalData(long orderId, string key, string value)
        {
            Order order;
            if (string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            lock (LockObject)
            {
                order = Orders.GetById(orderId); 
            }

            if (order == null)
            {
                LogDiagnostic($"Order not found for OrderId: {orderId} in {nameof(ClientInterface)}.{nameof(SetOrderAdditionalData)}");
                return;
            }

            ModifyOrderAdditionalData(Message.ModifyOrderAdditionalDataRequest.ModificationType.Set, orderId, key, value);

            // Passes once an entry named key holds value. With a null value the predicate is
            // already true when no such entry exists, because the null-conditional chain yields
            // null.
            WaitForStateChange(
                () => order.AdditionalData?.FirstOrDefault(x => x.Name == key)?.Value == value,
                $"SetOrderAdditionalData [OrderId:{orderId}, Key:{key}, Value:{value}]");
        }

        /// <summary>
        /// Makes no request when the order already has this destination. The wait then reads
        /// DestinationId on the same Order instance that was fetched under the lock.
        /// </summary>
        public void SetOrderDestination(long orderId, int destinationId)
        {
            Order order;
            lock (LockObject)
            {
                order = Orders.GetById(orderId);
                if(order.DestinationId == destinationId)
                {
                    return;
                }
            }

            var request = new Message.SetOrderDestinationRequest(orderId, destinationId);
            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.SetOrderDestination(r, 60000), request);
            });

            WaitForStateChange(() => order.DestinationId == destinationId, $"SetOrderDestination [OrderId:{orderId}]");
        }

        /// <summary>
        /// The validator runs before the request is built, and any exception it raises reaches the
        /// caller directly. No wait follows the request.
        /// </summary>
        public void SetPartyContactData(long partyId, ContactMethod contactMethod, string contactData)
        {
            var validator = new SetPartyContactDataValidator(partyId, CurrentEmployeeId, CurrentTerminalId, Settings, State);
            validator.Execute();
            
            var request = new Message.SetPartyContactDataRequest(partyId, contactMethod, contactData);
            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.SetPartyContactData(r, 60000), request);
            });
        }

        /// <summary>
        /// Always overwrites TerminalId and LocationId with this client's values, but keeps an
        /// EmployeeId that is already non-zero. For example, a request with EmployeeId 0 gets
        /// _currentEmployeeId, while one with 42 keeps 42.
        /// </summary>
        public void SetRequestContext(Message.RequestBase request)
        {
            request.TerminalId = _currentTerminalId;
            request.LocationId = LocationId;
            request.EmployeeId = request.EmployeeId == 0 ? _currentEmployeeId : request.EmployeeId;
        }

        /// <summary>
        /// The terminal is cast to OrderingTerminal to read its SectionId. When the section already
        /// matches, no request is made. No wait follows the request.
        /// </summary>
        public void SetSection(int terminalId, int sectionId)
        {
            lock (LockObject)
            {
                var terminal = Terminals.GetById(terminalId);
                if (((OrderingTerminal)terminal).SectionId == sectionId)
                {
                    return;
                }
            }

            var request = new Message.SetSectionRequest(terminalId, sectionId);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.SetSection(r, 60000), request);
                             });
        }

        /// <summary>
        /// Fetches the order with GetOpenOrder and throws CannotSendRefundException for a refund,
        /// both inside ExceptionProtect. The wait checks only TaxExempt against exempt, not
        /// taxExemptId.
        /// </summary>
        public void SetTaxExempt(long orderId, bool exempt, string taxExemptId)
        {
            Order order = null;
            ExceptionProtect(() =>
                             {
                                 lock (LockObject)
                                 {
                                     order = GetOpenOrder(orderId);

                                     if (order.Refund)
                                     {
                                         throw new CannotSendRefundException();
                                     }
                                 }

                                 var request = new Message.SetTaxExemptRequest(orderId, exempt, taxExemptId);
                                 MakeRequest(r => PosService.SetTaxExempt(r, 60000), request);
                             });
            WaitForStateChange(() => order.TaxExempt == exempt, "SetTaxExempt");
        }

        /// <summary>
        /// quantity is a byte, so it can only range from 0 to 255. This instance is passed to
        /// SplitOrderItemValidator in two argument positions, and the validator runs before the
        /// request. No wait follows the request.
        /// </summary>
        public void SplitOrderItem(int approverEmployeeId, long orderId, int orderItemId, byte quantity)
        {
            var validator = new SplitOrderItemValidator(CurrentTerminalId, CurrentEmployeeId, orderId, orderItemId, quantity, this, this);
            validator.Execute();
            
            var request = new Message.SplitOrderItemRequest(approverEmployeeId, orderId, orderItemId, quantity);
            ExceptionProtect(() =>
            {
                MakeRequest(r => PosService.SplitOrderItem(r, 60000), request);
            });
        }

        /// <summary>
        /// Waits until GetEmployeeState reports IsOnBreak, treating a null state as not on break.
        /// </summary>
        public void StartBreak(int typeId, bool paid, int employeeId)
        {
            var request = new Message.StartBreakRequest(typeId, paid, employeeId);
            ExceptionProtect(() =>
                             {
                                 MakeRequest(r => PosService.StartBreak(r, 60000), request);
                             });

            WaitForStateChange(
                () =>
                {
                    // NOTE this function is here only to make sure the client gets a response ack from the server
                    var employeeState = GetEmployeeState(employeeId);
                    if (employeeState?.IsOnBreak == true)
                    {
                        return true;
                    }

                    return false;
                },
                $"StartBreak [EmployeeId:{employeeId}, TypeId:{typeId}]");

            // Reset only after the wait returns, so an exception from the request or the wait
            // leaves OrderListToggled unchanged.
            OrderListToggled = false;
        }

        /// <summary>
        /// If reply is still null after ExceptionProtect returns, ResultStatus.Failure is reported.
        /// </summary>
        public ResultStatus SubmitLocationPublishPackageResponse(ILocationPublishPackageResponse locationPublishPackageResponse)
        {
            Message.SubmitLocationPublishPackageResponseReply reply = null;
            ExceptionProtect(() =>
            {
                var request = new Message.SubmitLocationPublishPackageResponseRequest(locationPublishPackageResponse);
                reply = MakeRequest(r => PosService.SubmitLocationPublishPackageResponse(r, 60000), request);
            });
            return reply?.ResultStatus ?? ResultStatus.Failure;
        }

        /// <summary>
        /// Same pattern as the publish response above: a missing reply maps to
        /// ResultStatus.Failure.
        /// </summary>
        public ResultStatus SubmitLocationValidatePackageResponse(ILocationValidatePackageResponse locationValidatePackageResponse)
        {
            Message.SubmitLocationValidatePackageResponseReply reply = null;
            ExceptionProtect(() =>
            {
                var request = new Message.SubmitLocationValidatePackageResponseRequest(locationValidatePackageResponse);
                reply = MakeRequest(r => PosService.SubmitLocationValidatePackageResponse(r, 60000), request);
            });

            return reply?.ResultStatus ?? ResultStatus.Failure;
        }

        /// <summary>
        /// Sends the replacement for one combo component, then waits for it to appear in the order.
        /// </summary>
        public void SubstituteComboComponent(long orderId, int originalOrderItemId, OrderItemDetail newItemDetail)
        {
            var request = new Message.SubstituteComboComponentRequest()
            {
                NewItemDetail = newItemDetail,
                OrderId = orderId,
                OriginalOrderItemId = originalOrderItemId
            };
            ExceptionProtect(() =>
                {
                    MakeRequest(r => PosService.SubstituteComboComponent(r, 60000), request);
                });

            WaitForStateChange(
                () =>
                    {
                        // Reads the order through State.GetOrder rather than Orders, and a missing
                        // order counts as not yet changed.
                        var order = State.GetOrder(orderId, false);

                        if (order == null)
                        {
                            return false;
                        }

                        // Passes once any OrderItem has the new ItemId. If the order already held
                        // an item with that ItemId, the predicate is true at once.
                        return order.Entries.OfType<OrderItem>().Any(oi => oi.ItemId == newItemDetail.ItemId);
                    },
                $"SubstituteComboComponent [OrderId:{orderId}, OriginalOrderItemId:{originalOrderItemId}]");
        }

        /// <summary>
        /// Returns whatever MakeRequest produced, or null if it never assigned results.
        /// </summary>
        public SynchronizationGroups SynchronizeData(SynchronizationGroups sources)
        {
            var request = new Message.SynchronizeDataRequest(sources);

            SynchronizationGroups results = null;
            ExceptionProtect(() =>
                             {
                                 results = MakeRequest(r => PosService.SynchronizeData(r, 60000), request);
                             });
            return results;
        }

        /// <summary>
        /// Unlike SynchronizeData, the reply here is a message object and its Groups are returned,
        /// or null when no reply was assigned.
        /// </summary>
        public SynchronizationGroups SynchronizeLocalNonStateData(SynchronizationGroups sources)
        {
            var request = new Message.SynchronizeLocalNonStateDataRequest(sources);

            Message.SynchronizeLocalNonStateDataReply reply = null;
            ExceptionProtect(() =>
            {
                reply = MakeRequest(r => PosService.SynchronizeLocalNonStateData(r, 60000), request);
            });
            return reply?.Groups;
        }
        #endregion
    }
}
