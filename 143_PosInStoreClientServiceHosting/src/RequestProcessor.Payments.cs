/*
 * Serves the terminals' payment, discount, promotion, surcharge, deposit, till and cash-drawer
 * requests against the shared in-memory state. Each state-changing handler takes the state's lock
 * and follows the same steps. It looks up or validates the order, till or settings entry, throwing
 * a typed exception on failure. It then builds an event, stamps it with the request's context
 * through SetEventContext, and reports it to the state. Any id the reply returns is read before
 * the event is reported, under the same lock, so no other handler here can report in between.
 * House accounts, bank deposits and code lookups for the frontend's own processor skip the lock
 * and are forwarded to the in-store frontend service; other processors' codes go to a provider
 * made per call.
 */
using System;
using System.Linq;
using InStoreFrontendService.TerminalClient;
using Pos.Exceptions;
using Pos.Groups;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.SingleUsePromotions;
using Pos.State;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.TillManagement;
using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// The host's answers to the terminals' payment, discount, promotion, surcharge, deposit, till
    /// and cash drawer requests. House accounts, the location's bank deposits and the in-house
    /// single-use promotion codes are the in-store frontend service's (the data center's side),
    /// which the start registers for the register (IInStoreFrontendServiceFactory).
    /// </summary>
    public partial class RequestProcessor
    {
        /// <summary>
        /// Takes a deposit on an open order after checking it against the order's balance, the
        /// deposit's tender and the till, and returns the request's deposit unchanged in the reply.
        /// </summary>
        public AddOrderDepositReply AddOrderDeposit(AddOrderDepositRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The validator runs before any event is built, so a rejected deposit leaves the
                // state untouched.
                _operationValidatorFactory.CreateAddOrderDepositValidator(order.Balance, request.Deposit.TenderId, request.TillNumber).Execute();

                // Falls back to job id 0 when the employee has no state or no current job, so the
                // employee information provider is still built for that employee.
                int jobId = _state.GetEmployeeState(request.EmployeeId)?.CurrentJob?.JobId ?? 0;
                var employeeInformation = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(request.EmployeeId, jobId, _settings).EmployeeInformation;
                // The event carries the employee information resolved above, not just the employee
                // id.
                var evt = new AddOrderDepositEvent(request.OrderId, request.Deposit, request.TerminalTransactionNumber, request.TillNumber, employeeInformation);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new AddOrderDepositReply(request.Deposit);
            }
        }

        /// <summary>
        /// Adds a configured surcharge to an open order and returns the id of the new order
        /// surcharge.
        /// </summary>
        public AddSurchargeReply AddSurcharge(AddSurchargeRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                Surcharge surcharge = _settings.Surcharges.GetById(request.SurchargeId);
                // A surcharge that is deleted in the settings is rejected just like an unknown id.
                if (surcharge == null || surcharge.IsDeleted)
                {
                    throw new InvalidSurchargeException();
                }

                // The id is taken from the order's NextUniqueId before the event is reported, so
                // the reply returns the id the event creates. Name and method are copied from the
                // settings at this moment, and taxes start as an empty set.
                var orderSurcharge = new OrderSurcharge
                {
                    Id = order.NextUniqueId, OrderId = order.Id, SurchargeId = surcharge.Id, Name = surcharge.Name, Method = surcharge.Method,
                    UserAmount = request.UserAmount, ApproverEmployeeId = request.ApproverEmployeeId, EmployeeId = request.EmployeeId,
                    BusinessDate = _state.BusinessDate, Taxes = new OrderSurchargeTaxes(),
                };
                // The event is keyed by the order's first normal order number rather than by the
                // order id.
                var evt = new AddSurchargeEvent(GetFirstNormalOrderNumber(order), orderSurcharge);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new AddSurchargeReply(orderSurcharge.Id);
            }
        }

        /// <summary>
        /// Adjusts a payment's amount or tip: the adjustment is the payment's next detail, whose id
        /// is returned.
        /// </summary>
        public AdjustPaymentReply AdjustPayment(AdjustPaymentRequest request)
        {
            lock (_state.LockObject)
            {
                new AdjustPaymentValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.PaymentId, request.TillNumber, request.Amount,
                    request.TipAmount, request.AdditionalInfo, _settings, _state).Execute();

                // The next detail id is read only after the validator has passed, so the order and
                // the payment are already known to exist when the chain is walked.
                int paymentDetailId = _state.GetOpenOrder(request.OrderId).GetPaymentById(request.PaymentId).GetNextDetailId();
                var evt = new AdjustPaymentEvent(request.OrderId, request.PaymentId, paymentDetailId, request.Amount, request.TipAmount, request.NewRefNo,
                    request.TerminalTransactionNumber, request.TillNumber, request.AdditionalInfo);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                // The reply returns the detail id computed before reporting, the same id the event
                // carries.
                return new AdjustPaymentReply(paymentDetailId);
            }
        }

        /// <summary>
        /// Applies a configured discount to an open order and returns the id of the order discount
        /// the state built.
        /// </summary>
        public ApplyDiscountReply ApplyDiscount(ApplyDiscountRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // An unknown discount id throws before the state is asked to build anything.
                Discount discount = _settings.Discounts.GetById(request.DiscountId) ?? throw new InvalidDiscountException();

                // The order discount is built and checked against the order as the state builds it.
                OrderDiscount orderDiscount = _state.ApplyDiscount(order, discount, request.Amount, request.Percent, request.OrderItemIds, request.Name, request.CustomerId,
                    request.EmployeeId, request.ApproverEmployeeId, request.ForEmployeeId, request.LoyaltyAwardId, request.Source, request.ExternalLoyaltyAccount);
                // Only the built order discount goes into the event, since the request's fields
                // are already folded into it.
                var evt = new ApplyDiscountEvent(orderDiscount);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new ApplyDiscountReply(orderDiscount.Id);
            }
        }

        /// <summary>
        /// Applies a configured promotion to an open order and returns the id of the order
        /// promotion the state built.
        /// </summary>
        public ApplyPromotionReply ApplyPromotion(ApplyPromotionRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                Promotion promotion = _settings.Promotions.GetById(request.PromotionId) ?? throw new InvalidPromotionException();
                _state.CanEmployeeApplyPayments(request.EmployeeId, request.TerminalId, request.TillNumber);

                // IdLists, the code, the processor and the external offer id are passed through to
                // the state's ApplyPromotion, which builds the order promotion.
                OrderPromotion orderPromotion = _state.ApplyPromotion(order, promotion, request.IdLists, request.Name, request.EmployeeId, request.ApproverEmployeeId,
                    request.Code, request.Processor, request.ExternalOfferId);
                var evt = new ApplyPromotionEvent(orderPromotion);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new ApplyPromotionReply(orderPromotion.Id);
            }
        }

        /// <summary>
        /// Assigns a cash drawer to an employee: a new till (numbered after the host terminal's
        /// tills) unless the request names one; its number is returned.
        /// </summary>
        public AssignCashDrawerReply AssignCashDrawer(AssignCashDrawerRequest request)
        {
            lock (_state.LockObject)
            {
                _stateValidator.ValidateEmployee(request.NewEmployeeId);
                // A CashDrawerId of 0 skips the settings lookup. Any other id must exist in the
                // settings or InvalidCashDrawerException is thrown.
                if (request.CashDrawerId != 0 && _settings.CashDrawers.GetById(request.CashDrawerId) == null)
                {
                    throw new InvalidCashDrawerException();
                }

                _state.VerifyDrawerAssignmentValid(request.CashDrawerId, false, request.NewEmployeeId, request.CashDrawersTerminalId);
                // For example, a request with till 0 gets a generated number, while a request
                // naming till 5 keeps 5.
                int tillNumber = request.TillNumber != 0 ? request.TillNumber : GenerateTillNumber();
                // The validator runs on the final till number, so a generated number is checked
                // just like a requested one.
                _operationValidatorFactory.CreateAssignCashDrawerValidator(request.NewEmployeeId, tillNumber).Execute();

                // The reply returns the same till number that the event records.
                var evt = new AssignCashDrawerEvent(tillNumber, request.NewEmployeeId, request.CashDrawerId, request.StartingBank);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new AssignCashDrawerReply(tillNumber);
            }
        }

        /// <summary>
        /// Links a charity to an open order once the charity passes validation against the
        /// location's current time and the order.
        /// </summary>
        public void AssociateCharity(AssociateCharityRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The charity comes from a settings lookup that may return null, and it is handed
                // to CharityHelper.Validate as it is.
                CharityHelper.Validate(_settings.Options.Location.GetCurrentTime(), _settings.Charities.GetById(request.CharityId), order);

                var evt = new AssociateCharityEvent { OrderId = request.OrderId, CharityId = request.CharityId, ApproverEmployeeId = request.ApproverEmployeeId };
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Starts a refund on an open order with the given refund reason.
        /// </summary>
        public void BeginRefund(BeginRefundRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // Like AddSurcharge, the event names the order's first normal order number
                // alongside the order id.
                var evt = new BeginRefundEvent(request.OrderId, GetFirstNormalOrderNumber(order), request.RefundReasonId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Pays cash into or out of a till against a petty account: out for a cash-out account,
        /// in for any other.
        /// </summary>
        public void CashDrawerPaidInOut(CashDrawerPaidInOutRequest request)
        {
            lock (_state.LockObject)
            {
                // An unknown till or petty account throws before any paid-in/out is built.
                Till till = _state.Tills.GetByNumber(request.TillNumber) ?? throw new InvalidTillException();
                PettyAccount pettyAccount = _settings.PettyAccounts.GetById(request.PettyAccountId) ?? throw new InvalidPettyAccountException();

                // A CashOut petty account yields a PaidOut. Every other account type yields a
                // PaidIn.
                PaidInOut paidInOut = pettyAccount.Type == PettyAccountType.CashOut ? (PaidInOut)new PaidOut() : new PaidIn();
                // Numbers run per till from the count of its paid-in/outs: a till that holds 3
                // gives the new entry number 4.
                paidInOut.Number = till.PaidInOuts.Count + 1;
                paidInOut.EmployeeId = request.EmployeeId;
                paidInOut.TillNumber = till.Number;
                paidInOut.PettyAccountId = pettyAccount.Id;
                paidInOut.Amount = request.Amount;
                paidInOut.Description = request.Description;
                var evt = new CashDrawerPaidInOutEvent(paidInOut, request.PrintChit);
                // The transaction time is copied from the event's creation time, so this line must
                // come after the event is constructed, and both share one timestamp.
                paidInOut.TransactionTime = evt.Created;
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// The forwarded calls touch no local state, so they run without taking the state lock.
        /// </summary>
        public void ChargeHouseAccount(ChargeHouseAccountRequest request) => GetInStoreFrontendService().ChargeHouseAccount(request);

        public void DeleteDeposits(DeleteDepositsRequest request) => GetInStoreFrontendService().DeleteDeposits(request);

        public GetDepositsReply GetDeposits(GetDepositsRequest request) => GetInStoreFrontendService().GetDeposits(request);

        public GetHouseAccountByNumberReply GetHouseAccountByNumber(GetHouseAccountByNumberRequest request) => GetInStoreFrontendService().GetHouseAccountByNumber(request);

        /// <summary>
        /// The promotion of a single-use code: the in-store frontend service's own codes there, an
        /// outside processor's through its provider over the location's promotion options.
        /// </summary>
        public GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode(GetSingleUsePromotionByCodeRequest request)
        {
            // Codes of the processor the frontend service owns go there, and the reply comes back
            // as is. For any other processor, the provider's inquiry result is wrapped in a new
            // reply.
            return request.Processor == SingleUsePromotionProcessor.Syrator
                ? GetInStoreFrontendService().GetSingleUsePromotionByCode(request)
                : new GetSingleUsePromotionByCodeReply(GetSingleUsePromotionProvider(request.Processor).Inquire(request.Code));
        }

        /// <summary>
        /// Redeems a single-use code with the processor that issued it.
        /// </summary>
        public void RedeemSingleUsePromotionCode(RedeemSingleUsePromotionCodeRequest request)
        {
            if (request.Processor == SingleUsePromotionProcessor.Syrator)
            {
                GetInStoreFrontendService().RedeemSingleUsePromotionCode(request);
            }
            else
            {
                // A missing external offer id is sent to the provider as 0, together with the
                // order id.
                GetSingleUsePromotionProvider(request.Processor).Redeem(request.Code, request.ExternalOfferId ?? 0, request.OrderId);
            }
        }

        public void RemoveHouseAccountSale(RemoveHouseAccountSaleRequest request) => GetInStoreFrontendService().RemoveHouseAccountSale(request);

        /// <summary>
        /// Removes deposits of an order, one the state holds or (carried by the request) a future
        /// order it does not.
        /// </summary>
        public void RemoveOrderDeposits(RemoveOrderDepositsRequest request)
        {
            // Both the order id and the request's order go to the validator, which covers an order
            // the state does not hold.
            lock (_state.LockObject)
            {
                // The validator runs before the event, so any rejection happens before anything is
                // reported.
                new RemoveOrderDepositsValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.Order, request.Entries, _settings, _state).Execute();

                var evt = new RemoveOrderDepositsEvent(request.OrderId, request.Order, request.Entries);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Removes a payment's adjustment: the reversal is the payment's next detail, whose id is
        /// returned.
        /// </summary>
        public RemovePaymentAdjustmentsReply RemovePaymentAdjustments(RemovePaymentAdjustmentsRequest request)
        {
            lock (_state.LockObject)
            {
                // The validator checks the payment detail to remove before the next detail id is
                // read below.
                new RemovePaymentAdjustmentsValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.PaymentId, request.PaymentDetailId,
                    request.TillNumber, _settings, _state).Execute();

                // The new detail id for the reversal is read after validation and before
                // reporting, under the same lock.
                int newPaymentDetailId = _state.GetOpenOrder(request.OrderId).GetPaymentById(request.PaymentId).GetNextDetailId();
                var evt = new PaymentAdjustmentsRemovedEvent(request.OrderId, request.PaymentId, request.PaymentDetailId, newPaymentDetailId,
                    request.TillNumber, request.TerminalTransactionNumber);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new RemovePaymentAdjustmentsReply(newPaymentDetailId);
            }
        }

        /// <summary>
        /// Removes the listed payments from an order once the validator accepts them all.
        /// </summary>
        public void RemovePayments(RemovePaymentsRequest request)
        {
            lock (_state.LockObject)
            {
                // The whole list is validated in one call before a single event is reported for
                // every payment in it.
                new RemovePaymentsValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.Payments, _settings, _state).Execute();

                var evt = new RemovePaymentsEvent(request.OrderId, request.Payments);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void RemovePromotions(RemovePromotionsRequest request)
        {
            lock (_state.LockObject)
            {
                // The order is resolved once, and each promotion id is then looked up on that
                // order.
                Order order = _state.GetOpenOrder(request.OrderId);
                // Every promotion is checked before anything is reported, as discounts are.
                foreach (int orderPromotionId in request.OrderPromotionIds)
                {
                    // The first id not found on the order throws, so the event is never reported
                    // for a partial list.
                    OrderPromotion orderPromotion = order.Promotions.GetById(orderPromotionId) ?? throw new OrderPromotionNotFoundException();
                    // The promotion behind the order promotion must still exist in the settings,
                    // otherwise InvalidPromotionException is thrown.
                    if (_settings.Promotions.GetById(orderPromotion.PromotionId) == null)
                    {
                        throw new InvalidPromotionException();
                    }
                }

                var evt = new RemovePromotionsEvent(request.OrderId, request.OrderPromotionIds);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void RemoveSurcharges(RemoveSurchargesRequest request)
        {
            lock (_state.LockObject)
            {
                // Removes the listed surcharges, checking every id before anything is reported.
                Order order = _state.GetOpenOrder(request.OrderId);
                foreach (int orderSurchargeId in request.OrderSurchargeIds)
                {
                    // The first surcharge id missing from the order throws
                    // OrderSurchargeNotFoundException before any event is built.
                    OrderSurcharge orderSurcharge = order.Surcharges.GetById(orderSurchargeId) ?? throw new OrderSurchargeNotFoundException();
                    if (_settings.Surcharges.GetById(orderSurcharge.SurchargeId) == null)
                    {
                        throw new InvalidSurchargeException();
                    }
                }

                var evt = new RemoveSurchargesEvent(request.OrderId, request.OrderSurchargeIds);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Reopens a closed order, optionally onto a table or as a tab.
        /// </summary>
        public void ReopenOrder(ReopenOrderRequest request)
        {
            lock (_state.LockObject)
            {
                // The closed order is only looked up here. The returned order is not used.
                _state.GetClosedOrder(request.OrderId);
                var evt = new ReopenOrderEvent(request.OrderId, request.TableId, request.MakeTab, request.WasLoyaltyProcessed);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Records a card transaction the terminal processed, whose transaction number the state
        /// checks against the merchant account's.
        /// </summary>
        public void ReportCardTransactionProcessed(CardTransactionProcessedRequest request)
        {
            // No order, till or terminal lookup happens here, and the event is reported straight
            // from the request's fields.
            lock (_state.LockObject)
            {
                var evt = new CardTransactionProcessedEvent(request.Succeeded, request.MerchantAccountType, request.TerminalTransactionNumber, request.IsCredit);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void ReverseOrderDeposit(ReverseOrderDepositRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // A deposit id that is not on the order throws before the reversal event is built.
                if (order.Deposits.GetById(request.OrderDepositId) == null)
                {
                    throw new OrderDepositNotFoundException();
                }

                // The request's amount is carried into the event; this method does not compare it
                // with the deposit.
                var evt = new ReverseOrderDepositEvent(request.OrderId, request.OrderDepositId, request.Amount);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void SetTaxExempt(SetTaxExemptRequest request)
        {
            lock (_state.LockObject)
            {
                // The open order is only looked up here, and the returned order is not used.
                _state.GetOpenOrder(request.OrderId);
                var evt = new SetTaxExemptEvent(request.OrderId, request.Exempt, request.TaxExemptId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void SkimCash(SkimCashRequest request)
        {
            lock (_state.LockObject)
            {
                // An unknown till number throws InvalidTillException, and no skim is reported.
                if (_state.Tills.GetByNumber(request.TillNumber) == null)
                {
                    throw new InvalidTillException();
                }

                // The event time comes from the request rather than from this host's clock.
                var evt = new SkimCashEvent(request.EmployeeID, request.TillNumber, request.EventTime, request.Amount, request.ManagerId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void UnassignCashDrawer(UnassignCashDrawerRequest request)
        {
            lock (_state.LockObject)
            {
                // The handler runs before the event is built, so anything it throws stops the
                // unassignment.
                new UnassignCashDrawerRequestHandler(request.CashDrawerId, request.OriginalEmployeeId, request.TillNumber, _state, _settings).Execute();

                var evt = new UnassignCashDrawerEvent(request.TillNumber, request.OriginalEmployeeId, request.CashDrawerId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        public void UndoCheckout(UndoCheckoutRequest request)
        {
            lock (_state.LockObject)
            {
                // The handler gets both the requesting terminal and the checked-out terminal
                // before the undo event is built.
                new UndoCheckoutRequestHandler(request.TerminalId, request.CheckedOutTerminalId, request.EmployeeId, request.TillNumber, _state, _settings).Execute();

                var evt = new UndoCheckoutEvent(request.TillNumber, request.CheckedOutTerminalId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Voids a single-use code redemption with the processor that issued it.
        /// </summary>
        public void UnredeemSingleUsePromotionCode(UnredeemSingleUsePromotionCodeRequest request)
        {
            if (request.Processor == SingleUsePromotionProcessor.Syrator)
            {
                GetInStoreFrontendService().UnredeemSingleUsePromotionCode(request);
            }
            else
            {
                // Unlike Redeem, Void gets no order id. A missing external offer id is again sent
                // as 0.
                GetSingleUsePromotionProvider(request.Processor).Void(request.Code, request.ExternalOfferId ?? 0);
            }
        }

        public void UpsertDeposit(UpsertDepositRequest request) => GetInStoreFrontendService().UpsertDeposit(request);

        /// <summary>
        /// The in-store frontend service the start registers for this register (none until its
        /// session gives its address and token).
        /// </summary>
        private static ITerminalInStoreFrontendService GetInStoreFrontendService() =>
            Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Service.IInStoreFrontendServiceFactory>()?.CreateService()
            ?? throw new InvalidOperationException("The in-store frontend service is not set up (no address or authorization token yet).");

        /// <summary>
        /// A new provider is created on every call, built for the given processor with the
        /// location's current promotion options.
        /// </summary>
        private ISingleUsePromotionProvider GetSingleUsePromotionProvider(SingleUsePromotionProcessor processor) =>
            SingleUsePromotionProcessorFactory.Instance.Create(processor, _settings.Options.Promotion);
    }
}
