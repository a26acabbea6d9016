using System;
using System.Collections.Generic;
using System.Linq;
using InStore.SignalR;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Auditing;
using Pos.Clients;
using Pos.Common.Mvvm;
using Pos.Global.Settings;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Loyalty;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Data;
using Pos.State.Kitchen;
using Pos.State.Labor;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows.SignalR.Logging;
using Pos.Windows.Validation;
using Pos.Windows.Interfaces;
using Pos.State.Processing;
using StackFrame = System.Diagnostics.StackFrame;
using System.Runtime.CompilerServices;
#if (USE_SYSTEMTEXTJSON)
using System.Text.Json;
#else
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;
#endif

namespace Pos.Windows
{
    /// <summary>Pos state interface</summary>
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        [ThreadStatic]
        private static Pos.Windows.Connectivity.PosWindowsClientConnection _connection;
        private int _currentEmployeeId;
        private LoginType? _currentEmployeeLoginType;
        private int _currentTerminalId;
        private Lazy<ILogger<ClientInterface>> _logger;
        private ISignalRLogManager _logManager;
        private OrderIdGenerator _orderIdGenerator;
        private int? _sessionLaneIdOverride;
        private bool _showEmployeeNames;
        private TerminalType _terminalType;

        /// <summary>
        /// Fired after a session is begun. Should only be raised once per login session,
        /// and the event handler should unsubscribe after handling it.
        /// </summary>
        public event EventHandler<SessionBegunEventArgs> SessionBegun;

        public static Pos.Windows.Connectivity.PosWindowsClientConnection ConnectionOverride
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>Gets the current employee.</summary>
        /// <value>The current employee.</value>
        public Employee CurrentEmployee
        {
            get
            {
                lock (LockObject)
                {
                    if (_currentEmployeeId == 0)
                    {
                        return null;
                    }

                    return this.Employees.GetById(_currentEmployeeId);
                }
            }
        }

        /// <summary>Gets the current employee current job.</summary>
        /// <value>The current employee current job.</value>
        public Job CurrentEmployeeCurrentJob
        {
            get
            {
                var employeeJob = this.CurrentEmployeeState?.CurrentJob;

                if (employeeJob == null)
                {
                    return null;
                }

                lock (LockObject)
                {
                    return this.Jobs.GetById(employeeJob.JobId);
                }
            }
        }

        /// <summary>Gets or sets the current employee identifier.</summary>
        /// <value>The current employee identifier.</value>
        public int CurrentEmployeeId
        {
            get { return _currentEmployeeId; }
            protected set
            {

                LogDiagnostic("_currentEmployeeId will be set - before get lock");

                lock (LockObject)
                {
                    LogDiagnostic("After lock - _currentEmployeeId changed from " + _currentEmployeeId + " to " + value + ";");
                    _currentEmployeeId = value;
                }

                this.OnPropertyChanged(nameof(this.CurrentEmployee));
            }
        }

        public LoginType? CurrentEmployeeLoginType
        {
            get
            {
                return _currentEmployeeLoginType;
            }
        }


        /// <summary>Gets the current employee state.</summary>
        /// <value>The current employee state.</value>
        public EmployeeState CurrentEmployeeState
        {
            get
            {
                lock (this.LockObject)
                {
                    if ( _currentEmployeeId == 0 )
                    {
                        LogDiagnostic("Property CurrentEmployeeState set to null due to _currentEmployeeId=0.");
                        return null;
                    }

                    LogDiagnostic(nameof(this.State.GetEmployeeState) + " is called. " + nameof(_currentEmployeeId) + "=" + _currentEmployeeId + " passed in.");
                    return this.State.GetEmployeeState(_currentEmployeeId);
                }
            }
        }

        /// <summary>Gets the current lane identifier.</summary>
        /// <value>The current lane identifier.</value>
        public int CurrentLaneId
        {
            get
            {
                lock (this.LockObject)
                {
                    // get terminal data
                    var terminal = (OrderingTerminal)this.Terminals.GetById(this.CurrentTerminalId);

                    if (terminal == null)
                    {
                        var msg = "Terminal Id " + this.CurrentTerminalId + " was not found.";
                        this.HandleError(msg);
                    }

                    // determine the lane to use for determining which orders will be displayed in the order list
                    var currentEmployeeCurrentJob = this.CurrentEmployeeCurrentJob;
                    var currentLaneId =
                        (currentEmployeeCurrentJob == null || currentEmployeeCurrentJob.LaneId == 0)
                            ? terminal.LaneId
                            : this._sessionLaneIdOverride ?? currentEmployeeCurrentJob.LaneId;

                    return currentLaneId;

                }
            }
        }

        public LocationType CurrentLocationType
        {
            get
            {
                var employeeState = CurrentEmployeeState;
                if (employeeState == null)
                {
                    return Options.System.LocationType;
                }
                var currentJob = employeeState.CurrentJob;
                if (currentJob == null)
                {
                    return Options.System.LocationType;
                }
                var job = Settings.Jobs.GetById(currentJob.JobId);
                if (job == null)
                {
                    return Options.System.LocationType;
                }
                return job.LocationType;
            }
        }

        public Terminal CurrentTerminal
        {
            get
            {
                lock (this.LockObject)
                {
                    if (_currentTerminalId == 0)
                    {
                        return null;
                    }

                    Terminal terminal;
                    return this.Terminals.TryGetValue(_currentTerminalId, out terminal) ? terminal : null;
                }
            }
        }

        /// <summary>Gets or sets the identifier of the current device.</summary>
        /// <value>The current terminal identifier.</value>
        public int CurrentTerminalId
        {
            get { return this._currentTerminalId; }
            set
            {
                lock (this.LockObject)
                {
                    this._currentTerminalId = value;
                }
            }
        }

        public int ClaimedOcdId
        {
            get
            {
                var orderConfirmationDisplays = this.GetOrderConfirmationDisplays();
                var ownedOcd = orderConfirmationDisplays?.FirstOrDefault(x => x.ClaimedTerminalId == this.CurrentTerminalId);

                return ownedOcd?.Id ?? 0;
            }
        }

        public GlobalSettings GlobalSettings { get; set; }

        /// <summary>Gets or sets the group settings</summary>
        public Pos.InStoreClientService.Data.GroupSettings GroupSettings { get; set; }

        public IInStoreHubClientInterface InStoreHubClientInterface { get; set; }

        /// <summary>
        ///     Gets or sets a flag that indicates sending calls is okay.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [enable signal r send request]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSignalRSendRequest { get; set; }

        /// <summary>
        ///     Gets or sets a flag that indicates message callbacks are okay
        /// </summary>
        /// <value>
        ///     <c>true</c> if [enable signal r process message]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSignalRProcessMessage { get; set; }

        /// <summary>Gets a flag indicating whether [connected to store service; otherwise,
        ///     <c>false</c>.</summary>
        /// <value><c>true</c> if [connected to store service; otherwise, <c>false</c>.</value>
        public bool IsConnected { get { return this.Connection?.IsConnected == true; } }

        /// <summary>
        ///     Gets a flag indicating whether the host is connected to the data host
        /// </summary>
        /// <value>
        ///     <c>true</c>
        ///     if [host is connected to data host]; otherwise,
        ///     <c>false</c>
        ///     .
        /// </value>
        public bool IsConnectedToDataCenter { get { return this.Connection?.IsConnectedToDataCenter == true; } }

        /// <summary>
        ///     True if connected to the primary but the host (aka master) is offline.
        /// </summary>
        public bool IsSecondaryConnectedToServiceHost
        {
            get
            {
                return this.Connection != null &&
                       this.Connection.IsConnectedToMaster == false &&
                       this.Connection.IsConnectedToServiceHost == true;
            }
        }

        /// <summary>Gets the result from the last call to BeginSession.</summary>
        /// <value>The last begin session result.</value>
        public BeginSessionResult LastBeginSessionResult { get; private set; }

        /// <summary>Gets the order identifier generator.</summary>
        /// <value>The order identifier generator.</value>
        public OrderIdGenerator OrderIdGenerator { get { return _orderIdGenerator; } }

        /// <summary>Gets or sets a flag indicating whether the order summary list is hidden.</summary>
        /// <value>The order list toggled.</value>
        public bool OrderListToggled { get; set; }

        private PosServiceProxy PosService => Connection.PosService;

        /// <summary>Gets or sets a flag indicating whether employee names or last 4 of SSN are shown in
        ///     the order list.</summary>
        /// <value>The show employee names.</value>
        public bool ShowEmployeeNames
        {
            get
            {
                lock (LockObject)
                {
                    return _showEmployeeNames;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _showEmployeeNames = value;
                }
            }
        }

        public bool UsesVirtualConnection => Connection.UseVirtual;

        /// <summary>
        /// Deprecated. Use the IState interface instead.
        /// </summary>
        public Pos.Settings.ILocationSettings Settings { get { return GetDataSet(); } }

        public IState State { get { return GetDataSet(); } }

        #region IPosState Implementation

        public string StoreId { get { return Options.Location.StoreId; } }

        #endregion

        private Pos.Windows.Connectivity.PosWindowsClientConnection Connection
        {
            get { return ConnectionOverride ?? (Pos.Windows.Connectivity.PosWindowsClientConnection)PosWindowsClient.Instance?.PrimaryConnection; }
        }

        #region PosState Command Implementations

        public void AcceptParty(long partyId, int tableId)
        {
            var request = new AcceptPartyRequest(partyId, tableId);

            Party party = null;
            int toEmployeeId = 0;

            this.ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    party = this.Parties.GetById(partyId);
                }

                toEmployeeId = party.ToEmployeeId;

                this.MakeRequest(r => this.PosService.AcceptParty(r), request);
            });

            this.WaitForStateChange(
                () =>
                {
                    if (party.OwnerEmployeeId == toEmployeeId && party.ToEmployeeId == 0 && party.FromEmployeeId == 0)
                    {
                        return true;
                    }

                    return false;
                }, nameof(this.AcceptParty) + " [PartyId:" + partyId + ", TableId:" + tableId + "]");
        }

        /// <summary>Adds the list of <see cref="Audit"/>s.</summary>
        public void AddAudits(List<Audit> audits)
        {
            var request = new AddAuditsRequest(audits);

            this.ExceptionProtect(() =>
                this.MakeRequest(r => this.PosService.AddAudits(r), request)
            );
        }

        /// <summary>Adds a loyalty activity.</summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="loyaltyPlanActivities">The loyalty plan activities.</param>
        /// <param name="orderLoyaltyActivity">The order loyalty activity.</param>
        /// <param name="sendCustomerEmails">if set to <c>true</c> [send customer emails].</param>
        public void AddLoyaltyActivity(Guid customerId, List<LoyaltyPlanActivity> loyaltyPlanActivities, OrderLoyaltyActivity orderLoyaltyActivity, bool sendCustomerEmails)
        {
            var request = new AddLoyaltyActivityRequest(customerId, loyaltyPlanActivities, orderLoyaltyActivity, sendCustomerEmails);

            this.ExceptionProtect(() => this.MakeRequest(i => this.PosService.AddLoyaltyActivity(i), request));
        }

        /// <summary>Adds an order.</summary>
        /// <param name="partyId">  The party identifier.</param>
        /// <param name="laneId">   The lane identifier.</param>
        /// <returns>The order identifier</returns>
        public long AddOrder(long partyId, int laneId)
        {
            const int destinationId = 0;
            return this.AddOrderWithDestinationId(partyId, laneId, destinationId);
        }

        /// <summary>Adds an order.</summary>
        /// <param name="partyId">  The party identifier.</param>
        /// <param name="laneId">   The lane identifier.</param>
        /// <param name="destinationId"> The destination identifier</param>
        /// <returns>The order identifier</returns>
        public long AddOrderWithDestinationId(long partyId, int laneId, int destinationId)
        {
            var addOrderRequest = this.BuildAddOrderRequest(partyId, laneId, destinationId);

            var orderId = addOrderRequest.OrderId;

            this.ExceptionProtect(() =>
                this.MakeRequest(r => this.PosService.AddOrder(r), addOrderRequest)
            );

            this.WaitForStateChange(() => this.Orders.ContainsKey(orderId),
                nameof(this.AddOrder) + " [OrderId:" + addOrderRequest.OrderId + "]" +
                "[PartyId:" + addOrderRequest.PartyId + "]" + "[LaneId:" + addOrderRequest.LaneId + "]" +
                "[DestinationId:" + addOrderRequest.DestinationId + "]");

            return addOrderRequest.OrderId;
        }

        private AddOrderRequest BuildAddOrderRequest(long partyId, int laneId, int destinationId = 0)
        {
            var employeeCurrentJob = this.State.GetCurrentJob(this._currentEmployeeId);
            var lane = this.Settings.Lanes.GetById(laneId);

            var party = this.State.Parties.GetById(partyId);
            var terminal = (OrderingTerminal)this.Settings.Terminals.GetById(this._currentTerminalId);

            var validator = new AddOrderRequestValidator(lane, laneId, employeeCurrentJob.LocationType, party, terminal);
            validator.Execute();

            var isTraining = employeeCurrentJob.Training;
            var sectionId = employeeCurrentJob.SectionId;
            var employeeId = GetTillEmployeeId(party);
            var tillNumber = this.State.GetEmployeeTillNumber(employeeId, this._currentTerminalId, false);
            var partysFirstOrderNumber = GetPartysFirstOrderNumber(laneId, party);

            if (destinationId == 0)
            {
                destinationId = employeeCurrentJob.LimitedDestinationId;
                if (destinationId == 0)
                {
                    // null propagation does not return int data type.
                    destinationId = lane?.DefaultDestinationId ?? 0;
                    if (destinationId == 0)
                    {
                        destinationId = terminal.DestinationId;
                    }
                }
            }

            var nextOrderId = this.GenerateNextOrderId();
            var orderBusinessIdentity = Guid.NewGuid();

            return new AddOrderRequest(partyId, nextOrderId, orderBusinessIdentity, partysFirstOrderNumber, destinationId, laneId,  isTraining, sectionId, tillNumber);
        }

        /// <summary>Generates the next order identifier.</summary>
        /// <returns>The next order identifier.</returns>
        public long GenerateNextOrderId()
        {
            long nextOrderId;

            lock (this.LockObject)
            {
                nextOrderId = this._orderIdGenerator.GetNext();
            }

            return nextOrderId;
        }

        private int GetTillEmployeeId(Party party)
        {
            // party-to-party DT/CP doesn't change employee using computer id ( till id )
            int recordEmployeeForTillId = _currentEmployeeId;

            // * DT/CP parties don't know their employee until the first order is added.
            // Counter party doesn't know it's employee until the first order is added
            // because that's the way that the state machine works. When an TransferOrder 
            // is added to a table party, the PartyStateMachine changes the status of 
            // the party to accept and then changes the order.OwnerEmployeeId.  The new 
            // parties being added do not get OwnerEmployeeIds.  
            //
            // To get around this PosState is checking the number of orders in the party to
            // see if the party has orders and then using the OwnerEmployeeId as the 
            // TillEmployeeId.
            if (party.Orders.Count >= 1)
            {   
                // * Table parties and Carry Out parties don't use OwnerEmployeeId 
                // The ToEmployee and the FromEmployee are the owner also so it should be
                // fine to use OwnerEmployeeId.  
                if (party.TableId > 0 || party.IsTab)
                {
                    recordEmployeeForTillId = party.OwnerEmployeeId;
                }
            }

            return recordEmployeeForTillId;
        }

        /// <summary>Gets the partys first order number.</summary>
        /// <returns>System.Int32.</returns>
        private int GetPartysFirstOrderNumber(int laneId, Party party)
        {
            var firstOrderNumber = -1;
            if (party.Orders.Count == 1)
            {
                firstOrderNumber = this.State.GetLaneState(laneId)?.GetNextOrderNumber() ?? -1;
            }

            return firstOrderNumber;
        }

        public void AddOrderDeposit(long orderId, OrderDeposit deposit, short terminalTransactionNumber, int tillNumber)
        {
            AddOrderDepositReply reply = null;
            Order order = null;

            this.ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    order = this.GetOpenOrder(orderId);
                }

                var request = new AddOrderDepositRequest(orderId, deposit, terminalTransactionNumber, tillNumber);
                reply = this.MakeRequest(r => this.PosService.AddOrderDeposit(r), request);
            });

            int depositId = reply.Deposit.Id;
            WaitForStateChange(() => order.Deposits.FirstOrDefault(i => i.Id == depositId) != null, nameof(this.AddOrderDeposit) + " [OrderId:" + orderId + ", OrderDepositId:" + deposit.Id + "]");
        }

        public void AddOrderDepositForPayAtTable(long orderId, OrderDeposit deposit, short terminalTransactionNumber, int tillNumber)
        {
            AddOrderDepositReply reply = null;
            Order order = null;

            this.ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    order = this.GetOpenOrder(orderId);
                }

                var request = new AddOrderDepositRequest(orderId, deposit, terminalTransactionNumber, tillNumber);
                request.EmployeeId = deposit.EmployeeId;
                reply = this.MakeRequest(r => this.PosService.AddOrderDeposit(r), request);
            });

            int depositId = reply?.Deposit?.Id ?? 0;
            this.WaitForStateChange(() => order.Deposits.FirstOrDefault(i => i.Id == depositId) != null, nameof(this.AddOrderDepositForPayAtTable) + " [OrderId:" + orderId + ", OrderDepositId:" + deposit.Id + "]");
        }


        /// <summary>Adds the party to wait list.</summary>
        /// <param name="partyId">The party identifier.</param>
        /// <param name="minutesEstimated">The minutes estimated.</param>
        /// <param name="minutesQuoted">The minutes quoted.</param>
        /// <returns>Guid.</returns>
        public Guid AddPartyToWaitList(long partyId, short minutesEstimated, short minutesQuoted)
        {

            var request = new AddPartyToWaitListRequest(partyId, minutesEstimated, minutesQuoted);
            AddPartyToWaitListReply reply = null;

            this.ExceptionProtect(() =>
                reply = this.MakeRequest(r => this.PosService.AddPartyToWaitList(r), request)
            );

            return reply?.EntryId ?? Guid.Empty;
        }

        public void AddPreviousDaysKitchenOrders(PersistedKitchenOrders persistedKitchenOrders)
        {
            var request = new AddPreviousDaysKitchenOrdersRequest(persistedKitchenOrders);
            this.SetRequestContext(request);

            this.ExceptionProtect(() =>
                this.MakeRequest(r => this.PosService.AddPreviousDaysKitchenOrders(r), request)
            );
        }

        /// <summary>Adds the shift.</summary>
        /// <param name="reasonId">The reason identifier.</param>
        /// <param name="shift">   The shift.</param>
        public void AddShift(int reasonId, Shift shift)
        {
            var request = new AddShiftRequest(reasonId, shift);

            if (this.State.GetEmployeeState(shift.EmployeeId).Shifts.GetOverlappingShift(shift) != null)
            {
                PosClientMessageBox.Show(string.Format(Pos.Windows.Resources.UserMessages.ShiftOverlapsWithEmployeeShifts, shift.StartTime.ToLocalTime(), shift.EndTime.ToLocalTime()));
                return;
            }

            this.ExceptionProtect(() =>
                this.MakeRequest(r => this.PosService.AddShift(r), request)
            );
        }

        /// <summary>Adds a surcharge to a <see cref="Order" />.</summary>
        /// <param name="orderId">Identifies the <see cref="Order" />.</param>
        /// <param name="surchargeId">Identifies the <see cref="Surcharge" />.</param>
        /// <param name="approverEmployeeId">Identifies the <see cref="Employee" /> that approved the <see cref="Surcharge" />.</param>
        /// <param name="amount">Amount of surcharge.</param>
        /// <returns>Order surcharge identifier.</returns>
        public int AddSurcharge(long orderId, int surchargeId, int approverEmployeeId, decimal amount)
        {
            AddSurchargeReply reply = null;

            this.ExceptionProtect(() =>
            {
                lock (LockObject)
                {
                    this.GetOpenOrder(orderId);
                }

                var request = new AddSurchargeRequest(orderId, surchargeId, approverEmployeeId, amount);
                reply = this.MakeRequest(r => this.PosService.AddSurcharge(r), request);
            });

            return reply.OrderSurchargeId;
        }

        public void AdjustPayment(long orderId, int paymentId, int tillNumber, decimal? amount, decimal tip, string newReferenceNumber, short terminalTransactionNumber, AdjustPaymentInfo additionalInfo)
        {
            new AdjustPaymentValidator(this._currentTerminalId, this._currentEmployeeId, orderId, paymentId, tillNumber, amount, tip, additionalInfo, this.Settings, this.State).Execute();

            int paymentDetailId = 0;

            this.ExceptionProtect(() =>
            {
                var request = new AdjustPaymentRequest(orderId, paymentId, tillNumber, amount, tip, newReferenceNumber, terminalTransactionNumber, additionalInfo);
                paymentDetailId = this.MakeRequest(r => this.PosService.AdjustPayment(r), request);
            });

            var order = this.Orders.GetById(orderId);
            var payment = order.GetPaymentById(paymentId);
            
            this.WaitForStateChange(() => payment.Details.FirstOrDefault(i => i.Id == paymentDetailId) != null, nameof(this.AdjustPayment) + " [OrderId:" + orderId + ", PaymentId:" + paymentId + "]");
        }

        public bool AllItemModifiersHaveBeenSelected(Order order, bool showPosMessageBox)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // Only check POS orders, not order entry, back office, suggestive selling, etc ...
            if (order.Source != OrderSource.Register)
            {
                return true;
            }

            foreach (var orderItem in order.Entries.Items.Where(i => !i.Deleted))
            {
                var item = this.Items.GetById(orderItem.ItemId);
                var modifierGroups = this.GetItemModifierGroups(item);

                if (!this.AllItemModifiersHaveBeenSelected(modifierGroups, orderItem, showPosMessageBox))
                {
                    return false;
                }
            }

            return true;
        }

        public void AnswerCall(int lineNumber)
        {
            var request = new AnswerCallRequest(lineNumber);

            this.ExceptionProtect(() =>
                this.MakeRequest(r => this.PosService.AnswerCall(r), request)
            );
        }

        /// <summary>Applies a <see cref="Discount" /> to a <see cref="Order" />.</summary>
        /// <param name="orderId">         The order identifier.</param>
        /// <param name="discountId">      The discount identifier.</param>
        /// <param name="amount">          The amount.</param>
        /// <param name="percent">         The percent.</param>
        /// <param name="orderItemIds">    The order item ids.</param>
        /// <param name="name">            The name.</param>
        /// <param name="customerId">      Customer identifier.</param>
        /// <param name="approverEmployeeId"> The employee identifier of the employee who
        ///     approved the <see cref="Discount" />.</param>
        /// <param name="forEmployeeId">   The employee identifier that the discount was made for.
        ///     This value can be zero.</param>
        /// <param name="loyaltyAwardId">  The loyalty award identifier. Can be zero if it doesn't
        ///     have to do with loyalty.</param>
        /// <param name="source">          Identifies the <see cref="DiscountSource" />.</param>
        /// <param name="externalLoyaltyAccount">The external loyalty account.</param>
        /// <returns>OrderDiscount instance.</returns>
        /// <summary>A discount for no particular employee, with no loyalty award or external account.</summary>
        public int ApplyDiscount(long orderId, int discountId, decimal amount, decimal percent, IdList orderItemIds, string name, Guid customerId, int approverEmployeeId, DiscountSource discountSource)
        {
            return ApplyDiscount(orderId, discountId, amount, percent, orderItemIds, name, customerId, approverEmployeeId, 0, 0, discountSource, null);
        }

        public int ApplyDiscount(long orderId, int discountId, decimal amount, decimal percent, IdList orderItemIds, string name, Guid customerId, int approverEmployeeId, int forEmployeeId, int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount)
        {
            ApplyDiscountReply reply = null;
            var discount = this.Discounts.GetById(discountId);

            Order order = null;

            this.ExceptionProtect(() =>
            {
                lock (this.LockObject)
                {
                    order = this.GetOpenOrder(orderId);

                    var discountValidator = DiscountValidatorFactory.Instance.Create(discount, order);

                    discountValidator.Validate(DateTime.Now, orderItemIds);
                    if(!DiscountHelper.IsSystemSource(source))
                    {
                        this.CanEmployeeApplyDiscounts(this.CurrentEmployeeId, this.CurrentTerminalId);
                    }
                }

                var request = new ApplyDiscountRequest
                {
                    Amount = amount,
                    ApproverEmployeeId = approverEmployeeId,
                    CustomerId = customerId,
                    DiscountId = discountId,
                    ExternalLoyaltyAccount = externalLoyaltyAccount,
                    ForEmployeeId = forEmployeeId,
                    LoyaltyAwardId = loyaltyAwardId,
                    Name = name,
                    OrderId = orderId,
                    OrderItemIds = orderItemIds,
                    Percent = percent,
                    Source = source,
                };

                reply = this.MakeRequest(r => this.PosService.ApplyDiscount(r), request);
            });

            this.WaitForStateChange(() => order.Discounts.Any(i => i.Id == reply.OrderDiscountId),
                nameof(this.ApplyDiscount) + " [OrderId:" + orderId + ", DiscountId:" + discountId + "]");

            return reply.OrderDiscountId;
        }

        public int ApplyPayment(long orderId, int tenderId, decimal amount, decimal tip, int tillNumber, ApplyPaymentInfo additionalInfo = null, PaymentSource paymentSource = PaymentSource.Default, bool endOfDayTriggered = false)
        {
            new ApplyPaymentValidator(this.CurrentTerminalId, this.CurrentEmployeeId, orderId, tenderId, amount, tip, additionalInfo, paymentSource, this.Settings, this.State, endOfDayTriggered).Execute();

            int paymentId = 0;

            this.ExceptionProtect(() =>
            {
                var request = new ApplyPaymentRequest(orderId, tenderId, amount, tip, additionalInfo, paymentSource, tillNumber, endOfDayTriggered);
                paymentId = this.MakeRequest(r => this.PosService.ApplyPayment(r), request);
            });

            var order = this.Orders.GetById(orderId);
            this.WaitForStateChange(() => order.Payments.FirstOrDefault(i => i.Id == paymentId) != null, nameof(this.ApplyPayment) + " [OrderId:" + orderId + ", TenderId:" + tenderId + ", TillNumber:" + tillNumber + "]");

            return paymentId;
        }

        #endregion
    }
}
