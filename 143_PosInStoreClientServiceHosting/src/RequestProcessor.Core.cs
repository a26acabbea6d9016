namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using Pos.InStoreClientService.Hosting.RequestHandlers;
    using Pos.InStoreClientService.Message;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Events;
    using Pos.State.Exceptions;
    using Pos.State.Kitchen;
    using Pos.State.Labor;
    using Pos.State.Ordering;
    using Pos.State.TillManagement;
    using Pos.State.Validation;
    using Pos.State.Validation.Operations;
    using Syrator.FeatureFlags.Abstractions;

    /// <summary>
    /// The state and settings the requests are applied to, and the validators and factories the
    /// request methods use.
    /// </summary>
    public partial class RequestProcessor : IRequestProcessor
    {
        private readonly IState _state;
        private readonly ILocationSettings _settings;
        private readonly ILogger _logger;
        private readonly Func<Guid?> _groupId;
        private readonly IStateValidator _stateValidator;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        private readonly IModifierSubstitutionValidator _modifierSubstitutionValidator;
        private readonly IRequestHandlerFactory _requestHandlerFactory;

        /// <summary>
        /// The logger factory and the group id may be null (no logging; feature flags can't be
        /// read without a group id); the group id is asked at each feature flags request.
        /// </summary>
        public RequestProcessor(IState state, ILocationSettings settings, ILoggerFactory loggerFactory = null, Func<Guid?> groupId = null,
            Lazy<IFeatureFlagServiceFactory> featureFlagsServiceFactory = null)
        {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _logger = loggerFactory?.CreateLogger<RequestProcessor>();
            _groupId = groupId;
            FeatureFlagsServiceFactory = featureFlagsServiceFactory;
            _stateValidator = new StateValidator(settings, state);
            _operationValidatorFactory = new OperationValidatorFactory(state, settings);
            _modifierSubstitutionValidator = new ModifierSubstitutionValidator();
            _requestHandlerFactory = new RequestHandlerFactory(_operationValidatorFactory);
        }

        private Lazy<IFeatureFlagServiceFactory> FeatureFlagsServiceFactory { get; }

        /// <summary>
        /// The state the requests are applied to, and the location's settings.
        /// </summary>
        internal IState State => _state;

        internal ILocationSettings Settings => _settings;

        /// <summary>
        /// Takes an order placed from outside (the in-store API) into the state.
        /// </summary>
        public void AcceptFutureOrder(AcceptFutureOrderRequest request)
        {
            lock (_state.LockObject)
            {
                _state.ReportEvent(new AcceptFutureOrderEvent(request.Order));
            }
        }

        /// <summary>
        /// Replaces a combo: an original component that comes back among the replacement items
        /// (same order item id) is kept, the other originals are deleted and the new ones ordered.
        /// </summary>
        public void ReplaceCombo(ReplaceComboRequest request)
        {
            var replacementIds = request.ReplacementComponentItems.Select(i => i.Id).ToList();
            var keep = request.OriginalComponentOrderItemIds.Where(replacementIds.Contains).ToList();
            var delete = request.OriginalComponentOrderItemIds.Except(keep);
            var toOrder = request.ReplacementComponentItems.Where(i => !keep.Contains(i.Id)).ToList();

            lock (_state.LockObject)
            {
                _state.ReportEvent(new ComboReplacedEvent(request.OrderId, request.OriginalOrderItemId,
                    request.ReplacementOrderItem, new IdList(delete), new IdList(keep), toOrder));
            }
        }

        /// <summary>
        /// The register an employee is logged in at, as the login and logout events record it; 0
        /// when none.
        /// </summary>
        internal int GetLoggedInTerminalId(int employeeId)
        {
            return _state.GetTerminalStates().FirstOrDefault(i => (i.Value as RegisterTerminalState)?.LoggedInEmployeeId == employeeId).Key;
        }

        /// <summary>
        /// Stamps the event with the terminal and employee the request was made for.
        /// </summary>
        private static void SetEventContext(EventBase evt, RequestBase request)
        {
            evt.TerminalId = request.TerminalId;
            evt.EmployeeId = request.EmployeeId;
        }

        /// <summary>
        /// Numbers the modifiers, nested ones included, from nextUniqueId on (count counts the ids
        /// taken) and points each at its parent entry; a modifier whose item is not in the
        /// settings rejects the request.
        /// </summary>
        private void SetModifierIdsAndValidate(OrderItemModifiers modifiers, int nextUniqueId, int parentEntryId, ref int count)
        {
            foreach (OrderItemModifier modifier in modifiers)
            {
                if (_settings.Items.GetById(modifier.ItemId) == null)
                {
                    throw new InvalidItemException(modifier.ItemId);
                }

                modifier.Id = nextUniqueId + count++;
                if (parentEntryId != 0)
                {
                    modifier.ParentEntryId = parentEntryId;
                }

                SetModifierIdsAndValidate(modifier.Modifiers, nextUniqueId, modifier.Id, ref count);
            }
        }

        /// <summary>
        /// The number an order that has none yet is given (the state keeps a number it already has).
        /// </summary>
        private int GetFirstNormalOrderNumber(Order order)
        {
            return GetNormalOrderNumber(order);
        }

        /// <summary>
        /// The order's number, or the next one of its lane when it has none.
        /// </summary>
        private int GetNormalOrderNumber(Order order)
        {
            return order.Number != 0 ? order.Number : GetNewOrderNumber(order.LaneId);
        }

        /// <summary>
        /// The next order number of the lane; 0 for no lane.
        /// </summary>
        private int GetNewOrderNumber(int laneId)
        {
            return _state.GetLaneState(laneId)?.GetNextOrderNumber() ?? 0;
        }

        /// <summary>
        /// Applies a payment to an open order; the payment takes the order's next unique id, which
        /// is returned.
        /// </summary>
        public int ApplyPayment(ApplyPaymentRequest request)
        {
            lock (_state.LockObject)
            {
                new ApplyPaymentValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.TenderId, request.Amount, request.Tip,
                    request.AdditionalInfo, request.PaymentSource, _settings, _state, request.EndOfDayTriggered).Execute();

                Order order = _state.GetOpenOrder(request.OrderId);
                int paymentId = order.NextUniqueId;
                var evt = new ApplyPaymentEvent(request.OrderId, paymentId, request.TenderId, request.TillNumber, request.Amount, request.Tip,
                    request.AdditionalInfo, request.PaymentSource, request.EndOfDayTriggered);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return paymentId;
            }
        }

        /// <summary>
        /// Bumps an item of a kitchen order on its queue (the kitchen's bump); the queue's kitchen
        /// order gives the order the item is on.
        /// </summary>
        public void BumpItem(BumpItemRequest request)
        {
            lock (_state.LockObject)
            {
                KitchenOrder kitchenOrder = GetKitchenOrder(request.KitchenQueueId, request.KitchenOrderId);
                var evt = new BumpItemEvent(request.KitchenQueueId, kitchenOrder.Id, kitchenOrder.OrderId, request.OrderItemId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Bumps a kitchen order, all its items, from its queue (the kitchen's bump).
        /// </summary>
        public void BumpOrder(BumpOrderRequest request)
        {
            lock (_state.LockObject)
            {
                KitchenOrder kitchenOrder = GetKitchenOrder(request.KitchenQueueId, request.KitchenOrderId);
                var evt = new BumpOrderEvent(request.KitchenQueueId, kitchenOrder.Id, kitchenOrder.OrderId);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// The kitchen order of the queue, looked up within that queue as a recall does; an unknown
        /// queue or kitchen order rejects the request.
        /// </summary>
        private KitchenOrder GetKitchenOrder(int kitchenQueueId, int kitchenOrderId)
        {
            IKitchenQueueState queueState = _state.GetKitchenQueueState(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
            return queueState.GetKitchenOrderByKitchenOrderId(kitchenOrderId) ?? throw new InvalidKitchenOrderException(kitchenOrderId);
        }

        /// <summary>
        /// Whether an event of the asked business date waits to be processed (the end of day's
        /// prerequisite). This state has no journal to wait in: it is held in memory and applies
        /// each event as it is reported, so the only events left unprocessed are those reported
        /// as unprocessed (JournalEntryStatus.UnProcessed), which its state processor records in
        /// its signature; and it holds no events of another business date than its own.
        /// </summary>
        public CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents(CheckJournalEntryForUnprocessedEventsRequest request)
        {
            var signature = (_state.Host as PosHostDataSet)?.GetSignature();
            return new CheckJournalEntryForUnprocessedEventsReply(signature != null && signature.BusinessDate == request.BusinessDate
                && signature.UnprocessedSequences.Count > 0);
        }

        /// <summary>
        /// Checks a till out with the cash declared for it.
        /// </summary>
        public void Checkout(CheckoutRequest request)
        {
            lock (_state.LockObject)
            {
                new CheckoutValidator(request.TerminalId, request.EmployeeId, request.TillNumber, request.DeclaredCash, request.OverShort,
                    request.ApproverEmployeeId, request.CheckoutType, request.EndOfDayTriggered, _settings, _state).Execute();

                var evt = new CheckoutEvent(request.EmployeeId, request.TillNumber, request.DeclaredCash, request.OverShort, request.ApproverEmployeeId,
                    request.PrintReport, request.CheckoutType, request.EndOfDayTriggered, new List<CheckoutTipPayout>());
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Clocks the requested employee in to one of their own jobs: a new shift, numbered after
        /// their earlier ones, whose number is returned.
        /// </summary>
        public ClockInReply ClockIn(ClockInRequest request)
        {
            int employeeId = request.RequestedEmployeeId;

            lock (_state.LockObject)
            {
                // Ensure the employee exists and is not clocked in yet.
                _state.GetEmployee(employeeId);
                EmployeeState employeeState = _state.GetEmployeeState(employeeId);
                if (employeeState.IsClockedIn)
                {
                    throw new AlreadyClockedInException();
                }

                // The job must be one of the employee's own and exist in the settings.
                var employeeInformation = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(employeeId, request.EmployeeJob?.JobId ?? 0, _settings);
                _operationValidatorFactory.CreateClockInValidator(employeeInformation).Execute();

                byte shiftNumber = ShiftHelper.GetNextShiftNumber(employeeState.Shifts);
                var evt = new ClockInEvent(employeeId, Guid.NewGuid(), shiftNumber, employeeInformation.GetEmployeeJob(), request.SelfBankingJob);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
                return new ClockInReply(shiftNumber);
            }
        }

        /// <summary>
        /// Clocks an employee out of their current shift and job, with the tips they declare.
        /// </summary>
        public void ClockOut(ClockOutRequest request)
        {
            int employeeId = request.ClockOutEmployeeId;

            lock (_state.LockObject)
            {
                // Ensure the employee exists and is clocked in.
                _state.GetEmployee(employeeId);
                EmployeeState employeeState = _state.GetEmployeeState(employeeId);
                if (!employeeState.IsClockedIn)
                {
                    throw new NotClockedInException();
                }

                int jobId = employeeState.CurrentJob.JobId;
                var employeeInformation = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(employeeId, jobId, _settings);
                // The registers the employee is logged in at, as the login and logout events record them.
                var loggedInTerminalIds = _state.GetTerminalStates().Where(i => (i.Value as RegisterTerminalState)?.LoggedInEmployeeId == employeeId).Select(i => i.Key).ToList();
                _operationValidatorFactory.CreateClockOutValidator(employeeId, employeeInformation, request.TerminalId, loggedInTerminalIds, request.IsAutoClockOut).Execute();

                var evt = new ClockOutEvent(employeeId, employeeInformation.EmployeeInformation, jobId, employeeState.Shifts.CurrentShift.Number, request.DeclaredTips,
                    loggedInTerminalIds, request.IsAutoClockOut);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Closes a paid order, with the change its payments gave.
        /// </summary>
        public void CloseOrder(CloseOrderRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                decimal change = order.Change;
                new CloseOrderValidator(request.OrderId, request.EmployeeId, request.ApprovingEmployeeId, request.TerminalId, change,
                    request.OrderItemAdditionalDataChanges, _settings, _state, request.TillNumberUsedByEmployeeClosingOrder,
                    request.EndOfDayTriggered).Execute();

                var evt = new CloseOrderEvent(request.OrderId, GetNormalOrderNumber(order), change, request.ApprovingEmployeeId, request.OrderAdditionalData,
                    request.OrderItemAdditionalDataChanges, request.WasLoyaltyProcessed, request.TillNumberUsedByEmployeeClosingOrder, request.EndOfDayTriggered);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Sends an open order's items to the kitchen.
        /// </summary>
        public void SendOrder(SendOrderRequest request)
        {
            lock (_state.LockObject)
            {
                _operationValidatorFactory.CreateOrderSendValidator(request.OrderId, request.EmployeeId).Execute();

                Order order = _state.GetOpenOrder(request.OrderId);
                var evt = new SendOrderEvent(request.OrderId, GetNormalOrderNumber(order), order.DestinationId, order.IsFutureOrder, request.EndOfDayTriggered);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }
    }
}
