using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Exceptions;
using Pos.Extensions;
using Pos.Security;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.TillManagement;
using Pos.State.Utility;

namespace Pos.State;

/// <summary>
///     Data Set
/// </summary>
public class DataSet : LocationSettings, IState, ILocationState, INotifyPropertyChanged
{
    /// <summary>
    ///     Current business date.
    /// </summary>
    private DateTime _businessDate;

    /// <summary>
    ///     Cash drawer state.
    /// </summary>
    private Dictionary<int, CashDrawerState> _cashDrawerState = new();

    /// <summary>
    ///     Checkouts.
    /// </summary>
    private List<Checkout> _checkouts = new();

    /// <summary>
    ///     Employee state.
    /// </summary>
    private Dictionary<int, EmployeeState> _employeeState = new();

    /// <summary>
    ///     Item state.
    /// </summary>
    private Dictionary<int, State.ItemState> _itemState = new();

    /// <summary>
    ///     Kitchen queue state.
    /// </summary>
    [SerializeKey("Id")] private Dictionary<int, KitchenQueueState> _kitchenQueueState = new();

    /// <summary>
    ///     Lane state.
    /// </summary>
    private Dictionary<int, LaneState> _laneState = new();

    /// <summary>
    ///     Next split item number.
    /// </summary>
    private short _nextSplitItemId = 1;

    /// <summary>
    ///     Order confirmation display state.
    /// </summary>
    private OrderConfirmationDisplayState _orderConfirmationDisplayState;

    /// <summary>
    ///     OrderSettingsHelper instance
    /// </summary>
    private readonly IOrderSettingsHelper _orderSettingsHelper;

    /// <summary>
    ///     Petty account state.
    /// </summary>
    private Dictionary<int, PettyAccountState> _pettyAccountState = new();

    /// <summary>
    ///     Printer state.
    /// </summary>
    private Dictionary<int, PrinterState> _printerState = new();

    /// <summary>
    ///     Scheduled event state
    /// </summary>
    private Dictionary<int, ScheduledEventState> _scheduledEventState = new();

    /// <summary>
    ///     Station state
    /// </summary>
    private Dictionary<int, StationState> _stationState = new();

    /// <summary>
    ///     Table state.
    /// </summary>
    private Dictionary<int, TableState> _tableState = new();

    /// <summary>
    ///     Tender state.
    /// </summary>
    private Dictionary<int, TenderState> _tenderState = new();

    /// <summary>
    ///     Terminal state.
    /// </summary>
    private ConcurrentDictionary<int, TerminalState> _terminalState = new();

    /// <summary>
    ///     Gets or sets the decimal version of state that the host is processing.
    /// </summary>
    [SerializeIgnore]
    public decimal CurrentStateVersion { get; set; } = 50.0160m;

    /// <summary>
    ///     The object which locks .NET access to all state objects. Calls to methods which change or retrieve state must lock
    ///     this object.
    /// </summary>
    public object LockObject { get; } = new();

    /// <summary>
    ///     Merchant Account Transaction State
    /// </summary>
    public Dictionary<MerchantAccountType, MerchantAccountState> MerchantAccountState { get; private set; } = new();

    /// <summary>
    ///     Online ordering can be disabled by host for brief periods by closing the store.
    /// </summary>
    public bool OnlineOrderingEnabled { get; set; } = true;

    /// <summary>
    ///     Source sequences.
    /// </summary>
    public Dictionary<int, int> SourceSequences { get; private set; } = new();

    /// <summary>
    ///     Initializes a new instance of the <see cref="DataSet" /> class.
    /// </summary>
    public DataSet()
    {
        _orderSettingsHelper = new OrderSettingsHelper();
        // The business date is computed before any state exists, so Options must already be
        // readable at construction.
        BusinessDate = CalculateBusinessDate();
        Orders = new Orders();
        _orderConfirmationDisplayState = new OrderConfirmationDisplayState();
        Parties = new Parties();
        PhoneLines = new PhoneLines();
        Tills = new Tills();
        WaitList = new WaitList();

        // Initialize phone lines.
        for (var counter = 1; counter <= Options.System.CallerId.LineCountMaximum; counter++)
        {
            // Lines are numbered and keyed from 1 up to LineCountMaximum inclusive, all on hook. A
            // maximum of zero or less creates none.
            var phoneLine = new PhoneLine
            {
                LineNumber = counter,
                Status = PhoneLineStatusCode.Idle
            };
            PhoneLines.Add(counter, phoneLine);
        }
    }

    /// <summary>
    ///     Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    ///     Gets or sets the current business date.
    /// </summary>
    public DateTime BusinessDate
    {
        get => _businessDate;

        set
        {
            _businessDate = value;
            // Raised even when the new date equals the old one.
            OnPropertyChanged(nameof(BusinessDate));
        }
    }

    /// <summary>
    ///     Gets or sets the data set context.
    /// </summary>
    [SerializeIgnore]
    public IDataSetContext Context { get; set; }

    /// <summary>
    ///     Get the ID of the current employee.
    /// </summary>
    public int CurrentEmployeeId => Context.EmployeeId;

    /// <summary>
    ///     Get the ID of the current terminal.
    /// </summary>
    public int CurrentTerminalId => Context.TerminalId;

    /// <summary>
    ///     Employees.
    /// </summary>
    public Employees Employees
    {
        get => base.Employees;
        set => base.Employees = value;
    }

    /// <summary>
    ///     Gets or sets a value indicating that an end of day procedure is running.
    /// </summary>
    [SerializeIgnore]
    public bool EndOfDayRunning { get; set; }

    /// <summary>
    ///     Gets or sets the number of minutes between order creation and earliest fulfillment date.
    /// </summary>
    public int FutureOrderLeadTime =>
        FutureOrderLeadTimeOverride ?? Options.FutureOrdering.MinimumLeadMinutes;

    /// <summary>
    ///     Gets or sets the number of minutes between order creation and earliest fulfillment date.
    /// </summary>
    public int? FutureOrderLeadTimeOverride { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether any changes have been made to the data set.
    /// </summary>
    [SerializeIgnore]
    public bool HasChanges { get; set; }

    /// <summary>
    ///     Gets or sets the host data set.
    /// </summary>
    [SerializeIgnore]
    public IHostDataSet Host { get; set; }

    /// <summary>
    ///     Gets a value indicating whether this instance is running on the host server.
    /// </summary>
    public bool IsHostServer => Host is {SourceId: 0};

    /// <summary>
    ///     Jobs.
    /// </summary>
    public Jobs Jobs
    {
        get => base.Jobs;
        set => base.Jobs = value;
    }

    /// <summary>
    ///     Gets the kitchen queue state.
    /// </summary>
    public Dictionary<int, KitchenQueueState> KitchenQueueState => _kitchenQueueState;

    /// <summary>
    ///     Gets or sets the LoggerFactory
    /// </summary>
    [SerializeIgnore]
    public ILoggerFactory LoggerFactory { get; set; }

    /// <summary>
    ///     Gets the next natural split item ID.
    /// </summary>
    [SerializeIgnore]
    public short NextSplitItemId => _nextSplitItemId++;

    /// <summary>
    ///     Orders.
    /// </summary>
    public Orders Orders { get; set; }

    /// <summary>
    ///     Parties.
    /// </summary>
    public Parties Parties { get; set; }

    /// <summary>
    ///     Phone lines.
    /// </summary>
    public PhoneLines PhoneLines { get; set; }

    /// <summary>
    ///     Gets or sets the print host.
    /// </summary>
    [SerializeIgnore]
    public IPrintPos PrintHost { get; set; }

    /// <summary>
    ///     Security levels.
    /// </summary>
    public SecurityLevels SecurityLevels
    {
        get => base.SecurityLevels;
        set => base.SecurityLevels = value;
    }

    /// <summary>
    ///     Tills.
    /// </summary>
    public Tills Tills { get; set; }

    /// <summary>
    ///     Wait list.
    /// </summary>
    public WaitList WaitList { get; set; }

    /// <summary>
    ///     Gets the source ID.
    /// </summary>
    private int SourceId => Host.SourceId;

    /// <summary>
    ///     Adds the specified checkout.
    /// </summary>
    /// <param name="checkout">Checkout.</param>
    public void AddCheckout(Checkout checkout)
    {
        _checkouts.Add(checkout);
    }

    /// <summary>
    ///     Applies the discount.
    /// </summary>
    /// <param name="order">      Order to which the discount will be applied.</param>
    /// <param name="discount">   Discount to apply.</param>
    /// <param name="amount">     Amount to apply.</param>
    /// <param name="percent">    Percent to apply.</param>
    /// <param name="orderItemIds"> The order item Ids which will have the discount applied.</param>
    /// <param name="name">       Name to assign, if applicable; otherwise, a null or empty string.</param>
    /// <param name="customerId"> The customer Id.</param>
    /// <param name="employeeId">      The employee Id.</param>
    /// <param name="approverEmployeeId"> The approver employee Id.</param>
    /// <param name="forEmployeeId">   The employee Id of Select Employee prompt.</param>
    /// <param name="loyaltyAwardId"> Loyalty award Id.</param>
    /// <param name="source">     The discount source.</param>
    /// <param name="externalLoyaltyAccount">The external loyalty account.</param>
    /// <returns>OrderDiscount.</returns>
    public OrderDiscount ApplyDiscount(
        Order order,
        Discount discount,
        decimal amount,
        decimal percent,
        IdList orderItemIds,
        string name,
        Guid customerId,
        int employeeId,
        int approverEmployeeId,
        int forEmployeeId,
        int loyaltyAwardId,
        DiscountSource source,
        string externalLoyaltyAccount)
    {
        // Unlike ApplyPromotion, this does not take LockObject, so callers that need the lock must
        // hold it themselves.
        return _orderSettingsHelper.ApplyDiscount(
            order,
            discount,
            amount,
            percent,
            orderItemIds,
            name,
            customerId,
            employeeId,
            approverEmployeeId,
            forEmployeeId,
            loyaltyAwardId,
            source,
            externalLoyaltyAccount,
            CurrentStateVersion,
            CurrentTerminalId,
            this,
            this);
    }

    /// <summary>
    ///     Applies the promotion.
    /// </summary>
    /// <param name="order">      Order to which the promotion will be applied.</param>
    /// <param name="promotion">  Promotion to be applied.</param>
    /// <param name="idLists">     Promotion items.</param>
    /// <param name="name">       Name to assign, if applicable; otherwise, a null or empty string.</param>
    /// <param name="employeeId">      The employee Id.</param>
    /// <param name="approverEmployeeId"> The approver Id of Select Employee prompt.</param>
    /// <param name="code">       The code.</param>
    /// <param name="processor">  The op.</param>
    /// <param name="externalOfferId">The external offer identifier.</param>
    /// <returns>OrderPromotion.</returns>
    public OrderPromotion ApplyPromotion(
        Order order,
        Promotion promotion,
        List<IdList> idLists,
        string name,
        int employeeId,
        int approverEmployeeId,
        string code,
        SingleUsePromotionProcessor processor = SingleUsePromotionProcessor.None,
        int? externalOfferId = null)
    {
        lock (LockObject)
        {
            return _orderSettingsHelper.ApplyPromotion(
                order,
                promotion,
                idLists,
                name,
                employeeId,
                approverEmployeeId,
                code,
                CurrentStateVersion,
                this,
                processor,
                externalOfferId);
        }
    }

    /// <summary>
    ///     Assigns an existing data set to the current data set.
    /// </summary>
    /// <param name="source">Existing data set.</param>
    public void Assign(DataSet source)
    {
        lock (LockObject)
        {
            // Collections and state objects are taken by reference, not copied, so afterwards this
            // data set and source share them and a change through either is seen by both. Context,
            // Host, LoggerFactory, PrintHost and CurrentStateVersion keep their current values.
            base.Assign(source);
            // This goes through the property so PropertyChanged fires.
            BusinessDate = source.BusinessDate;
            _cashDrawerState = source._cashDrawerState;
            _checkouts = source._checkouts;
            _employeeState = source._employeeState;
            EndOfDayRunning = source.EndOfDayRunning;
            FutureOrderLeadTimeOverride = source.FutureOrderLeadTimeOverride;
            HasChanges = source.HasChanges;
            _itemState = source._itemState;
            _kitchenQueueState = source._kitchenQueueState;
            _laneState = source._laneState;
            MerchantAccountState = source.MerchantAccountState;
            // Copied by value. NextSplitItemId returns the current number and advances it on every
            // read, so each read yields a new id. In unchecked arithmetic the short counter wraps
            // from 32767 to -32768.
            _nextSplitItemId = source._nextSplitItemId;
            OnlineOrderingEnabled = source.OnlineOrderingEnabled;
            Orders = source.Orders;
            _orderConfirmationDisplayState = source._orderConfirmationDisplayState;
            Parties = source.Parties;
            _pettyAccountState = source._pettyAccountState;
            PhoneLines = source.PhoneLines;
            _printerState = source._printerState;
            _scheduledEventState = source._scheduledEventState;
            SourceSequences = source.SourceSequences;
            _stationState = source._stationState;
            _tableState = source._tableState;
            _tenderState = source._tenderState;
            _terminalState = source._terminalState;
            Tills = source.Tills;
            WaitList = source.WaitList;
        }
    }

    /// <summary>
    ///     Calculates the business date.
    /// </summary>
    /// <returns>DateTime.</returns>
    public DateTime CalculateBusinessDate()
    {
        // If the end-of-day time computed for today's calendar date has already passed, the
        // current moment belongs to the next business date. Until then it belongs to today's.
        var nowTimestamp = Options.Location.GetCurrentTime();
        var calculatedBusinessDate = nowTimestamp.Date;
        if (GetEndOfDayTimeForBusinessDate(calculatedBusinessDate) < nowTimestamp)
        {
            calculatedBusinessDate = calculatedBusinessDate.AddDays(1.0);
        }

        // Stored with Kind Unspecified, so the date carries no UTC or local marker.
        return DateTime.SpecifyKind(calculatedBusinessDate, DateTimeKind.Unspecified);
    }

    /// <summary>
    ///     Calculates the lead minutes.
    /// </summary>
    /// <param name="order">To calculate for</param>
    /// <returns>Actual number of lead minutes</returns>
    public int CalculateLeadMinutes(Order order)
    {
        lock (LockObject)
        {
            return _orderSettingsHelper.CalculateLeadMinutes(order, this, FutureOrderLeadTime);
        }
    }

    /// <summary>
    ///     Refactored method that will have a scope of whatever is injected to it.
    ///     If a list containing all item modifiers is provided, it will calculate to include ALL modifiers.
    ///     If a list containing only modifiers of a specific group (ex: only normal modifiers),
    ///     it will calculate modifiers only for that specific group
    /// </summary>
    /// <param name="orderItemModifiers">List of modifiers to calculate off of</param>
    /// <returns>integer count of modifiers</returns>
    public int CalculateModifiersCount(IList<OrderItemModifier> orderItemModifiers)
    {
        return _orderSettingsHelper.CalculateModifiersCount(orderItemModifiers, Items);
    }

    /// <summary>
    ///     Calculates the count of the normal modifiers of a single order item,
    ///     limited to the specified modifier group.
    /// </summary>
    /// <param name="item">The order item.</param>
    /// <param name="modifierGroupId">The modifier group identifier.</param>
    /// <returns>int</returns>
    public int CalculateModifiersCount(OrderItemBase item, int modifierGroupId)
    {
        // Only normal modifiers of the given group are counted.
        var orderItemModifier = GetNormalItemModifiers(item, modifierGroupId);
        return CalculateModifiersCount(orderItemModifier);
    }

    /// <summary>
    ///     Calculates for a specific promotion that is on a working orderItem
    ///     This is typically used during OrderItem modifications or any pre-populated promotions
    ///     from Main PLU to the working orderItemModifier calculation
    /// </summary>
    /// <param name="order"></param>
    /// <param name="orderPromotion"></param>
    /// <returns></returns>
    public decimal CalculateOrderPromotionValue(
        Order order,
        OrderPromotion orderPromotion)
    {
        lock (LockObject)
        {
            return _orderSettingsHelper.CalculateOrderPromotionValue(
                order, orderPromotion, CurrentStateVersion, this);
        }
    }

    /// <summary>
    ///     Calculates the potential discount value.
    /// </summary>
    /// <param name="order">      Order for which discount is being applied.</param>
    /// <param name="discount">   Discount being applied.</param>
    /// <param name="orderItemIds"> IDs of order items to which the discount will be applied.</param>
    /// <returns>Price.</returns>
    public decimal CalculatePotentialDiscountValue(
        Order order,
        Discount discount,
        IdList orderItemIds)
    {
        lock (LockObject)
        {
            var discountableValue = 0.0m;
            var potentialDiscountValue = 0.0m;

            switch (discount.Granularity)
            {
                case DiscountGranularity.Order:
                {
                    // Check-level discounts sum every live entry, item-level discounts only the
                    // given ids. Cleared, deleted and voided entries never count.
                    foreach (var entry in order.Entries.Items.Where(
                                 i => !i.Cleared && !i.Deleted && !i.Voided))
                    {
                        // The flag passed is true for every discount type except Price.
                        var value = entry.GetDiscountableValue(
                            discount.Type != DiscountType.NewPrice, CurrentStateVersion);
                        discountableValue += value;
                    }

                    break;
                }

                case DiscountGranularity.Items:
                {
                    foreach (var orderItemId in orderItemIds)
                    {
                        var entry = order.GetOrderItemById(orderItemId, CurrentStateVersion);
                        if (entry.Deleted || entry.Cleared || entry.Voided)
                        {
                            continue;
                        }

                        var value = entry.GetDiscountableValue(
                            discount.Type != DiscountType.NewPrice, CurrentStateVersion);
                        discountableValue += value;
                    }

                    break;
                }
            }

            switch (discount.Type)
            {
                case DiscountType.Comp:
                {
                    // A percent discount that requires entering an amount has no potential value.
                    if (discount.MustEnterAmount)
                    {
                        potentialDiscountValue = 0;
                    }
                    else
                    {
                        potentialDiscountValue =
                            MoneyHelper.Round(discountableValue * discount.Rate, RoundingMethod.Nearest, 2);
                    }

                    break;
                }

                case DiscountType.NewPrice:
                {
                    var percentPriceApplied = discount.Rate;
                    // For a price discount the value is the gap down to the set price: 12.00
                    // discountable and a Rate of 9.50 give 2.50. A discountable value below the
                    // rate gives a negative result.
                    potentialDiscountValue = discountableValue - percentPriceApplied;

                    break;
                }
            }

            // The value is capped at MaximumAmount: 8.00 with a maximum of 5.00 becomes 5.00.
            // Values at or below the maximum are unchanged.
            if (discount.EnforceMaximumAmount)
            {
                var minimumValue = Math.Min(potentialDiscountValue, discount.MaximumAmount);
                if (potentialDiscountValue > minimumValue)
                {
                    potentialDiscountValue = minimumValue;
                }
            }

            // Rounded to two places with standard rounding, after the cap.
            return MoneyHelper.Round(potentialDiscountValue, RoundingMethod.Nearest, 2);
        }
    }

    /// <summary>
    ///     Calculates the preparation minutes.
    /// </summary>
    /// <param name="order">To calculate for</param>
    /// <returns>Actual number of prep minutes</returns>
    public int CalculatePrepMinutes(Order order)
    {
        lock (LockObject)
        {
            return _orderSettingsHelper.CalculatePrepMinutes(order, this);
        }
    }

    /// <summary>
    ///     Checks if an order can be bumped off the kds
    /// </summary>
    /// <param name="kitchenOrderId">Id of the kitchen order.</param>
    /// <param name="kitchenQueue">The kitchen queue.</param>
    /// <returns>
    ///     <c>true</c> if this instance can bump order the specified kitchen order identifier; otherwise, <c>false</c>.
    /// </returns>
    public bool CanBumpOrder(int kitchenOrderId, KitchenQueue kitchenQueue)
    {
        // The cast throws InvalidCastException when the current terminal is not a kitchen
        // terminal. An unknown terminal yields null and InvalidTerminalException.
        if ((KitchenTerminalState)GetTerminalState(CurrentTerminalId) == null)
        {
            throw new InvalidTerminalException();
        }

        var queueState = GetKitchenQueueState(kitchenQueue.Id)
                         ?? throw new InvalidKitchenQueueException(kitchenQueue.Id);

        var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(kitchenOrderId)
                           ?? throw new InvalidKitchenOrderException(kitchenOrderId);

        // The bump is refused only when the queue disallows bumping unsent orders and this one is
        // unsent. A missing terminal, queue or kitchen order throws instead of returning false.
        if (!kitchenQueue.CanBumpUnsentOrders && !kitchenOrder.IsSent)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    ///     Determines whether this instance [can bump order] the specified [terminal identifier].
    /// </summary>
    /// <param name="kitchenOrderId">The kitchen order identifier.</param>
    /// <returns>
    ///     <c>true</c> if this instance [can bump order] the specified [terminal identifier]; otherwise, <c>false</c>.
    /// </returns>
    [Obsolete]
    public bool CanBumpOrder(int kitchenOrderId)
    {
        var terminalState = (KitchenTerminalState)GetTerminalState(CurrentTerminalId);
        if (terminalState == null)
        {
            throw new InvalidTerminalException();
        }

        // This older form takes the queue from the terminal's UseQueueId instead of a passed
        // queue.
        var queueState = GetKitchenQueueState(terminalState.UseQueueId);
        if (queueState == null)
        {
            throw new InvalidKitchenQueueException();
        }

        var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(kitchenOrderId);
        if (kitchenOrder == null)
        {
            throw new InvalidKitchenOrderException(kitchenOrderId);
        }

        const decimal FIRST_VER_TO_RESTRICT_BUMP_RECALL = 38.1010m;
        const decimal FIRST_VER_TO_RESTRICT_BUMP_RECALL_TO_MULTIPLE_PEOPLE = 39.0000m;
        // The two tests combine as follows. Unsent orders cannot be bumped below 38.1010, or from
        // 39.0000 up to but not including 39.0010. In every other range no sent check applies:
        // 38.5 and 40.0 allow an unsent bump, 39.0005 refuses it.
        if (CurrentStateVersion < FIRST_VER_TO_RESTRICT_BUMP_RECALL
            || CurrentStateVersion >= FIRST_VER_TO_RESTRICT_BUMP_RECALL_TO_MULTIPLE_PEOPLE)
        {
            if (CurrentStateVersion < 39.0010m && !kitchenOrder.IsSent)
            {
                return false;
            }
        }

        // The order must still exist. A missing order throws rather than returning false.
        var order = Orders.GetById(kitchenOrder.OrderId);
        if (order == null)
        {
            throw new InvalidOrderException();
        }

        return true;
    }

    /// <summary>
    ///     Determines whether this instance [can employee apply discounts] the specified [terminal identifier].
    /// </summary>
    /// <param name="employeeId">The employee identifier.</param>
    /// <param name="terminalId">The terminal identifier.</param>
    /// <returns></returns>
    public bool CanEmployeeApplyDiscounts(int employeeId, int terminalId)
    {
        // Returns true or throws, never false. Training jobs skip the drawer check.
        if (IsEmployeeTraining(employeeId))
        {
            return true;
        }

        if (GetEmployeeTillNumber(employeeId, terminalId) == 0)
        {
            // From 35.0030 the current job can waive the drawer requirement. A null flag counts as
            // not waived because of the != true test. GetCurrentJob throws when the employee is
            // unknown or not clocked in.
            if (CurrentStateVersion >= 35.0030m)
            {
                if (GetCurrentJob(employeeId)
                        ?.CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment != true)
                {
                    throw new EmployeeNotAssignedToDrawerException();
                }
            }
            else
            {
                throw new EmployeeNotAssignedToDrawerException();
            }
        }

        return true;
    }

    /// <summary>
    ///     Determines whether this instance [can employee apply payments] the specified [terminal identifier].
    /// </summary>
    /// <param name="employeeId">The employee identifier.</param>
    /// <param name="terminalId">The terminal identifier.</param>
    /// <param name="tillNumber"></param>
    /// <returns></returns>
    public bool CanEmployeeApplyPayments(int employeeId, int terminalId, int tillNumber)
    {
        // Unknown employees throw from GetEmployee and terminated ones throw
        // EmployeeTerminatedException, both before the training bypass.
        var employee = GetEmployee(employeeId);
        if (employee.Terminated)
        {
            throw new EmployeeTerminatedException();
        }

        if (IsEmployeeTraining(employee.Id))
        {
            return true;
        }

        // Below 32.31, and from 33.00 up to but not including 33.04, the passed till number is
        // ignored and looked up again from the employee and terminal.
        if (CurrentStateVersion < 32.31m
            || (CurrentStateVersion >= 33.00m
                && CurrentStateVersion < 33.04m))
        {
            tillNumber = GetEmployeeTillNumber(employeeId, terminalId);
        }

        // Till 0 means no till. The method returns true or throws.
        if (tillNumber == 0)
        {
            throw new EmployeeNotAssignedToDrawerException();
        }

        return true;
    }

    /// <summary>
    ///     Clones the terminal state from another State object.
    /// </summary>
    /// <param name="source">State object to clone from.</param>
    public void CloneTerminalState(IState source)
    {
        // Cloning from itself does nothing.
        if (ReferenceEquals(source, this))
        {
            return;
        }

        foreach (var kvp in source.GetTerminalStates())
        {
            TerminalState clonedState;
            // Only the status is carried over, plus, for kitchen terminals, the views, reroute
            // queue and persistence flag. View states are cloned, the secondary one only when
            // present.
            if (kvp.Value is RegisterTerminalState)
            {
                clonedState = new RegisterTerminalState {Status = kvp.Value.Status};
            }
            else if (kvp.Value is KitchenTerminalState kitchenTerminalState)
            {
                clonedState = new KitchenTerminalState(kitchenTerminalState.KitchenTerminal,
                    kitchenTerminalState.PrimaryKitchenView, kitchenTerminalState.SecondaryKitchenView)
                {
                    PersistAtEndOfDate = kitchenTerminalState.PersistAtEndOfDate,
                    RerouteQueueId = kitchenTerminalState.RerouteQueueId,
                    PrimaryKitchenViewState = kitchenTerminalState.PrimaryKitchenViewState.Clone(),
                    SecondaryKitchenViewState = kitchenTerminalState.SecondaryKitchenViewState?.Clone(),
                    Status = kvp.Value.Status
                };
            }
            else
            {
                clonedState = new TerminalState {Status = kvp.Value.Status};
            }

            _terminalState.AddOrUpdate(kvp.Key, clonedState,
                (key, value) => clonedState);
        }
    }

    /// <summary>
    ///     Generates the event.
    /// </summary>
    /// <param name="evt">Event information.</param>
    public void GenerateEvent(EventBase evt)
    {
        lock (LockObject)
        {
            ReportEvent(evt);
        }
    }

    /// <summary>
    ///     Gets the full hours of the specified business date.
    /// </summary>
    /// <param name="businessDate">Business date.</param>
    /// <returns>Date range of the business date.</returns>
    public DateRange GetBusinessDateFullHours(DateTime businessDate)
    {
        var endOfDayTime = _orderSettingsHelper.GetEndOfDayTime(
            Options, ScheduledEvents, CurrentStateVersion);

        return LocationDateTimeHelper.GetBusinessDateFullHours(endOfDayTime, businessDate);
    }

    /// <summary>
    ///     Gets the cash drawer state.
    /// </summary>
    /// <param name="cashDrawerId">Cash drawer identifier.</param>
    /// <returns>Cash drawer state.</returns>
    public CashDrawerState GetCashDrawerState(int cashDrawerId)
    {
        CashDrawerState cashDrawerState;
        lock (LockObject)
        {
            // State is created on first request, but only for drawers present in settings. An
            // unknown id returns null and leaves nothing behind.
            if (!_cashDrawerState.TryGetValue(cashDrawerId, out cashDrawerState))
            {
                if (CashDrawers.GetById(cashDrawerId) == null)
                {
                    return null;
                }

                cashDrawerState = new CashDrawerState();
                _cashDrawerState.Add(cashDrawerId, cashDrawerState);
            }
        }

        return cashDrawerState;
    }

    /// <summary>
    ///     Gets all cash drawer state, keyed by cash drawer identifier.
    /// </summary>
    /// <returns>Dictionary<System.Int32, CashDrawerState /> .</returns>
    public IDictionary<int, CashDrawerState> GetCashDrawerState()
    {
        // A shallow copy: the dictionary is new, but the state objects are shared.
        return new Dictionary<int, CashDrawerState>(_cashDrawerState);
    }

    /// <summary>
    ///     Gets the cash in till.
    /// </summary>
    /// <param name="tillNumber">Till number.</param>
    /// <param name="updateForStartingBank">if set to <c>true</c> [update for starting bank].</param>
    /// <returns>Cash in till.</returns>
    public decimal GetCashInTill(int tillNumber, bool updateForStartingBank = false)
    {
        lock (LockObject)
        {
            var till = Tills.GetByNumber(tillNumber);
            // An unknown till number yields zero rather than an error.
            if (till == null)
            {
                return decimal.Zero;
            }

            // Worked example: a bank of 100.00, one cash detail of 45.00 with a 5.00 tip, a petty
            // cash-out of 10.00 and a skim of 20.00 give 100 + 50 - 10 - 20 = 120.00. With
            // updateForStartingBank and declared cash that excludes the bank, the result is 20.00.
            var cashInTill = till.StartingBank;

            // Only payments stamped with the current business date count. Deposits count only
            // while not applied and only when accepted on the current business date.
            var paymentsToProcess = Orders.Values
                .SelectMany(i => i.Payments).Where(i => i.BusinessDate == BusinessDate);
            var depositsToProcess = Orders.Values.SelectMany(i => i.Deposits)
                .Where(i => !i.Applied && i.BusinessDateAccepted == BusinessDate)
                .Select(i => i.Payment);
            foreach (var payment in paymentsToProcess.Concat(depositsToProcess))
            {
                var tender = Tenders.GetById(payment.TenderId);

                foreach (var detail in payment.Details.Where(
                             i => i.TillNumber == tillNumber))
                {
                    // Change details are added whatever the tender type. Other details count only
                    // for cash tenders, tip included. Details for other tills are ignored.
                    if (detail.AdjustmentType == PaymentDetailAdjustmentType.Change)
                    {
                        cashInTill += detail.Amount;
                    }
                    else if (tender.Type == TenderType.Cash)
                    {
                        cashInTill += detail.Amount + detail.TipAmount;
                    }
                }
            }

            // Petty accounts of any type other than cash-in or cash-out leave the total unchanged.
            foreach (var pettyTotals in till.PettyAccounts.Values)
            {
                switch (pettyTotals.PettyAccountType)
                {
                    case PettyAccountType.CashIn:
                    {
                        cashInTill += pettyTotals.Total;
                        break;
                    }

                    case PettyAccountType.CashOut:
                    {
                        cashInTill -= pettyTotals.Total;
                        break;
                    }
                }
            }

            foreach (var skim in till.CashSkims)
            {
                cashInTill -= skim.Amount;
            }

            // The bank is taken back out only when declared cash is configured to exclude it, so
            // the result matches a count made without the bank.
            if (updateForStartingBank
                && !Options.Accounting.DrawerCheckout.DeclaredCashIncludesBank)
            {
                cashInTill -= till.StartingBank;
            }

            return cashInTill;
        }
    }

    /// <summary>
    ///     Gets a closed order given an order identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <returns>Order.</returns>
    public Order GetClosedOrder(long orderId)
    {
        var order = Orders.GetById(orderId);
        if (order == null)
        {
            throw new InvalidOrderException();
        }

        if (!order.Closed)
        {
            throw new OrderOpenException();
        }

        return order;
    }

    /// <summary>
    ///     Get an employee's current job.
    /// </summary>
    /// <param name="employeeId">Employee  ID.</param>
    /// <returns>Job.</returns>
    public Job GetCurrentJob(int employeeId)
    {
        // Employee id 0 gets a blank Job, with no existence or clock-in checks.
        if (employeeId == 0)
        {
            return new Job();
        }

        // Check if employee exists.
        GetEmployee(employeeId);

        // Check if clocked in.
        var state = GetEmployeeState(employeeId);
        if (!state.IsClockedIn)
        {
            throw new NotClockedInException();
        }

        // Get current job.
        var job = Jobs.GetById(state.CurrentJob.JobId);
        if (job == null)
        {
            throw new InvalidJobException();
        }

        return job;
    }

    /// <summary>
    ///     Get the transaction number for tracing purpose
    /// </summary>
    /// <param name="merchantAccountType"></param>
    /// <param name="terminalId"></param>
    /// <returns></returns>
    public short GetCurrentMerchantAccountTransactionNumber(
        MerchantAccountType merchantAccountType,
        int terminalId)
    {
        var merchantAccountState = MerchantAccountState.GetOrCreateValue(merchantAccountType);
        return merchantAccountState.GetCurrentTransactionNumber(terminalId, Terminals);
    }

    /// <summary>
    ///     Returns a list of items that carry deferred modifiers, directly or in nested modifiers.
    /// </summary>
    /// <param name="order">The order to check</param>
    /// <returns>A list of the items with deferred modifiers</returns>
    public List<OrderDeferredItemStatus> GetDeferredOrderItems(Order order)
    {
        var returnList = new List<OrderDeferredItemStatus>();

        // In 35.0220 to 36.0010, and from 36.0020, the order's active items are used. Otherwise
        // all non-deleted items are.
        var orderItems = CurrentStateVersion is >= 35.0220m and < 36.0010m or >= 36.0020m
            ? order.GetActiveItems()
            : order.Entries.OfType<OrderItem>().Where(i => !i.Deleted).ToList();

        foreach (var item in orderItems)
        {
            // An item qualifies with deferred modifiers of its own or on any nested modifier at
            // any depth.
            if (!item.DeferredModifiers.Any()
                && !item.Modifiers.Traverse(x => x.Modifiers).Any(x => x.DeferredModifiers.Any()))
            {
                continue;
            }

            returnList.Add(new OrderDeferredItemStatus(item, Items.GetById(item.ItemId)));
        }

        return returnList;
    }

    /// <summary>
    ///     Gets the employee from the employee ID.
    /// </summary>
    /// <param name="employeeId">Employee ID.</param>
    /// <returns>Employee.</returns>
    public Employee GetEmployee(int employeeId)
    {
        var employee = Employees.GetById(employeeId);
        if (employee == null)
        {
            throw new InvalidEmployeeException();
        }

        return employee;
    }

    /// <summary>
    ///     Gets the specified employee shift.
    /// </summary>
    /// <param name="employeeId">Employee Id.</param>
    /// <param name="shiftId">The Shift Id</param>
    /// <returns>The shift.</returns>
    public Shift GetEmployeeShift(int employeeId, Guid shiftId)
    {
        Shift shift;
        lock (LockObject)
        {
            var employeeState = GetEmployeeState(employeeId);
            if (employeeState == null)
            {
                throw new InvalidEmployeeException();
            }

            shift = employeeState.Shifts.GetById(shiftId);
            if (shift == null)
            {
                throw new InvalidShiftException();
            }
        }

        return shift;
    }

    /// <summary>
    ///     Gets the employee state.
    /// </summary>
    /// <param name="employeeId">Employee Id.</param>
    /// <returns>EmployeeState.</returns>
    public EmployeeState GetEmployeeState(int employeeId)
    {
        EmployeeState employeeState;
        lock (LockObject)
        {
            // Never returns null. Any id, known employee or not, gets a fresh EmployeeState that
            // stays in the map and is serialized with it.
            if (!_employeeState.TryGetValue(employeeId, out employeeState))
            {
                employeeState = new EmployeeState();
                _employeeState.Add(employeeId, employeeState);
            }
        }

        return employeeState;
    }

    /// <summary>
    ///     Gets the employee state.
    /// </summary>
    /// <returns>Employee state.</returns>
    public IDictionary<int, EmployeeState> GetEmployeeState()
    {
        // A shallow copy: the dictionary is new, but the EmployeeState objects are shared.
        return new Dictionary<int, EmployeeState>(_employeeState);
    }

    /// <summary>
    ///     Gets the employee's till from their ID.
    /// </summary>
    /// <param name="employeeId">Employee ID.</param>
    /// <param name="terminalId">Amend terminal id to get terminal till</param>
    /// <returns>Till.</returns>
    public Till GetEmployeeTill(int employeeId, int terminalId)
    {
        var tillNumber = GetEmployeeTillNumber(employeeId, terminalId);
        Till till = null;
        // Till 0 means none, so no lookup is made. A number with no matching till also gives null.
        if (tillNumber != 0)
        {
            Tills.TryGetValue(tillNumber, out till);
        }

        return till;
    }

    /// <summary>
    ///     Gets the checked-in employee's till number
    /// </summary>
    /// <param name="employeeId">Employee Id.</param>
    /// <param name="terminalId">Terminal Id.</param>
    /// <param name="excludePublic">When true, public tills are not considered.</param>
    /// <returns>Till number.</returns>
    public List<int> GetEmployeeTillNumbers(int employeeId, int terminalId, bool excludePublic = false)
    {
        var tillNumbers = new List<int>();
        // Above 38.0120, employee id 0 has no tills.
        if (CurrentStateVersion > 38.0120m && employeeId == 0)
        {
            return tillNumbers;
        }

        var employeeState = GetEmployeeState(employeeId);
        var shift = employeeState.Shifts?.CurrentShift;

        // Explicitly assigned tills win outright and are returned as they are.
        tillNumbers.AddRange(employeeState.TillNumbers);
        if (tillNumbers.Any())
        {
            return tillNumbers;
        }

        // Before 40.0040, an employee without assigned tills gets [0] unless the current shift is
        // explicitly not self-banking. A missing shift also gives [0].
        if (CurrentStateVersion < 40.0040m && shift?.SelfBanking != false)
        {
            return new List<int> {0};
        }

        // A self-banking shift, no shift, or excludePublic ends the search with an empty list.
        if ((shift == null || shift.SelfBanking == true) || excludePublic)
        {
            return tillNumbers;
        }

        // Above 14.0, training jobs get [0] instead of a public till.
        if (CurrentStateVersion > 14.0m
            && Jobs.GetById(employeeState.CurrentJob.JobId).Training)
        {
            return new List<int> {0};
        }

        CashDrawerState cashDrawerState = null;
        // In 35.0300 to 35.0320 and 36.0150 to 36.0180 (upper bounds excluded), any till on the
        // terminal's drawer counts, public or not. A non-public till is returned only when the
        // security level allows using others' tills.
        if ((CurrentStateVersion >= 35.0300m && CurrentStateVersion < 35.0320m)
            || (CurrentStateVersion >= 36.0150m && CurrentStateVersion < 36.0180m))
        {
            if (terminalId != 0)
            {
                // SingleOrDefault throws InvalidOperationException if more than one non-deleted
                // drawer on the terminal holds a till. GetCashDrawerState runs for every such
                // drawer and creates missing state entries along the way.
                cashDrawerState = CashDrawers.Values
                    .Where(i => !i.IsDeleted && i.TerminalId == terminalId)
                    .Select(i => GetCashDrawerState(i.Id))
                    .SingleOrDefault(i => i.CurrentTill != null);
            }

            if (cashDrawerState == null)
            {
                return new List<int>();
            }

            if (cashDrawerState.CurrentTill.IsPublic)
            {
                tillNumbers.Add(cashDrawerState.CurrentTill.Number);
                return tillNumbers;
            }

            if (!SecurityLevels.GetById(
                    employeeState.CurrentJob.SecurityLevelId).CanUseOthersTills)
            {
                return new List<int>();
            }

            return new List<int> {cashDrawerState.CurrentTill.Number};
        }

        // Outside those ranges, only a public till on the terminal's drawer counts. Terminal 0
        // never yields a till.
        if (terminalId != 0)
        {
            cashDrawerState = CashDrawers.Values.Where(
                    i => !i.IsDeleted && i.TerminalId == terminalId)
                .Select(i => GetCashDrawerState(i.Id)).SingleOrDefault(
                    i => i.CurrentTill != null && i.CurrentTill.IsPublic);
        }

        if (cashDrawerState == null)
        {
            return new List<int>();
        }

        return new List<int> {cashDrawerState.CurrentTill.Number};
    }


    /// <summary>
    ///     Gets the checked-in employee's till number
    /// </summary>
    /// <param name="employeeId">Employee Id.</param>
    /// <param name="terminalId">Terminal Id.</param>
    /// <param name="excludePublic">When true, public tills are not considered.</param>
    /// <returns>Till number.</returns>
    public int GetEmployeeTillNumber(int employeeId, int terminalId, bool excludePublic = false)
    {
        // Mirrors GetEmployeeTillNumbers but returns a single number, with 0 for none.
        if (CurrentStateVersion > 38.0120m && employeeId == 0)
        {
            return 0;
        }

        var employeeState = GetEmployeeState(employeeId);

        // From 40.0030 the till is looked up per terminal through TillHelper, and 0 falls through
        // to the public-till search. Earlier versions take the first assigned till regardless of
        // terminal.
        if (CurrentStateVersion >= 40.0030m)
        {
            var tillNumber = TillHelper.GetEmployeeTillNumberOnTerminal(employeeId, terminalId, this, this);
            if (tillNumber != 0)
            {
                return tillNumber;
            }
        }
        else
        {
            if (employeeState?.TillNumbers?.Any() == true)
            {
                return employeeState.TillNumbers.First();
            }
        }

        var shift = employeeState?.Shifts?.CurrentShift;
        // The same order of checks follows: self-banking shift, no shift or excludePublic gives 0,
        // then training jobs, then the terminal's drawer.
        if (shift == null || shift.SelfBanking == true || excludePublic)
        {
            return 0;
        }

        if (CurrentStateVersion > 14.0m &&
            Jobs.GetById(employeeState.CurrentJob.JobId).Training)
        {
            return 0;
        }

        CashDrawerState cashDrawerState = null;
        if ((CurrentStateVersion >= 35.0300m && CurrentStateVersion < 35.0320m)
            || (CurrentStateVersion >= 36.0150m && CurrentStateVersion < 36.0180m))
        {
            if (terminalId != 0)
            {
                // As in GetEmployeeTillNumbers, more than one matching drawer on the terminal
                // makes SingleOrDefault throw.
                cashDrawerState = CashDrawers.Values.Where(
                        i => !i.IsDeleted && i.TerminalId == terminalId)
                    .Select(i => GetCashDrawerState(i.Id)).SingleOrDefault(
                        i => i.CurrentTill != null);
            }

            if (cashDrawerState == null)
            {
                return 0;
            }

            if (cashDrawerState.CurrentTill.IsPublic)
            {
                return cashDrawerState.CurrentTill.Number;
            }

            if (!SecurityLevels.GetById(
                employeeState.CurrentJob.SecurityLevelId).CanUseOthersTills)
            {
                return 0;
            }

            return cashDrawerState.CurrentTill.Number;
        }

        if (terminalId != 0)
        {
            cashDrawerState = CashDrawers.Values.Where(
                    i => !i.IsDeleted && i.TerminalId == terminalId)
                .Select(i => GetCashDrawerState(i.Id)).SingleOrDefault(
                    i => i.CurrentTill != null && i.CurrentTill.IsPublic);
        }

        // Returns the number of a public till on the terminal's drawer, or 0.
        return cashDrawerState?.CurrentTill.Number ?? 0;
    }

    /// <summary>
    /// Differs from GetEmployeeTillNumber only in its first step. A non-zero till from TillHelper,
    /// ordered by cash drawer name, is returned at once, and assigned tills are not checked on
    /// their own.
    /// </summary>
    public int GetEmployeeTillNumberForPayAtTable(
        int employeeId,
        int terminalId,
        bool excludePublic = false)
    {
        if (CurrentStateVersion > 38.0120m && employeeId == 0)
        {
            return 0;
        }

        var publicTillNumber = TillHelper.GetFirstTillNumberOrderedByCashDrawerName(this, this, employeeId);
        if (publicTillNumber != 0)
        {
            return publicTillNumber;
        }

        var employeeState = GetEmployeeState(employeeId);
        var shift = employeeState?.Shifts?.CurrentShift;
        if (shift == null || shift.SelfBanking == true || excludePublic)
        {
            return 0;
        }

        if (CurrentStateVersion > 14.0m &&
            Jobs.GetById(employeeState.CurrentJob.JobId).Training)
        {
            return 0;
        }

        CashDrawerState cashDrawerState = null;
        if ((CurrentStateVersion >= 35.0300m && CurrentStateVersion < 35.0320m)
            || (CurrentStateVersion >= 36.0150m && CurrentStateVersion < 36.0180m))
        {
            if (terminalId != 0)
            {
                cashDrawerState = CashDrawers.Values.Where(
                        i => !i.IsDeleted && i.TerminalId == terminalId)
                    .Select(i => GetCashDrawerState(i.Id)).SingleOrDefault(
                        i => i.CurrentTill != null);
            }

            if (cashDrawerState == null)
            {
                return 0;
            }

            if (cashDrawerState.CurrentTill.IsPublic)
            {
                return cashDrawerState.CurrentTill.Number;
            }

            if (!SecurityLevels.GetById(
                employeeState.CurrentJob.SecurityLevelId).CanUseOthersTills)
            {
                return 0;
            }

            return cashDrawerState.CurrentTill.Number;
        }

        if (terminalId != 0)
        {
            cashDrawerState = CashDrawers.Values.Where(
                    i => !i.IsDeleted && i.TerminalId == terminalId)
                .Select(i => GetCashDrawerState(i.Id)).SingleOrDefault(
                    i => i.CurrentTill != null && i.CurrentTill.IsPublic);
        }

        return cashDrawerState?.CurrentTill.Number ?? 0;
    }

    /// <summary>
    ///     Gets the time when the end-of-day procedure runs for the specified business date.
    /// </summary>
    /// <param name="businessDate">Business date.</param>
    /// <returns>DateTime.</returns>
    public DateTime GetEndOfDayTimeForBusinessDate(DateTime businessDate)
    {
        var endOfDayTime = _orderSettingsHelper.GetEndOfDayTime(
            Options, ScheduledEvents, CurrentStateVersion);

        return LocationDateTimeHelper.GetEndOfDayTimeForBusinessDate(endOfDayTime, businessDate);
    }

    public DateTime GetEndOfDayTimeForDateTime(DateTime dateTime)
    {
        return _orderSettingsHelper.GetEndOfDayTimeForDateTime(
            dateTime, Options, ScheduledEvents, CurrentStateVersion);
    }

    /// <summary>
    ///     Gets the first active gift card order item with the specified card number.
    /// </summary>
    /// <param name="cardNumber">Card number.</param>
    /// <returns>OrderGiftCard.</returns>
    public OrderGiftCard GetFirstActiveGiftCardOrderItem(string cardNumber)
    {
        lock (LockObject)
        {
            // Only open orders with a positive balance are searched. The first non-deleted gift
            // card item carrying the number is returned.
            foreach (var order in Orders.Values.Where(i => !i.Closed && i.Balance > 0.0m))
            {
                var orderItem = order.Entries.GiftCardItems.Where(
                        i => !i.Deleted && i.Card.Number == cardNumber)
                    .FirstOrDefault();
                if (orderItem != null)
                {
                    return orderItem;
                }
            }
        }

        return null;
    }

    /// <summary>
    ///     Gets the kitchen queue ids that are associated with the item and then the destination.
    /// </summary>
    /// <param name="order">Order of the item.</param>
    /// <param name="item">Item to check.</param>
    /// <param name="destinationId">Destination ID.</param>
    /// <param name="includeReroutes">Include reroutes in the return value</param>
    /// <param name="includeBumpToAnotherVideoGroup">Include the queues in the bumpToVideoGroupId</param>
    /// <returns>Kitchen queue ids.</returns>
    public IEnumerable<int> GetItemKitchenQueueIds(
        Order order,
        Item item,
        int destinationId,
        bool includeReroutes,
        bool includeBumpToAnotherVideoGroup)
    {
        var emptyCollection = Enumerable.Empty<int>();
        // Items without a video group route nowhere. A video group id that is not configured
        // throws.
        if (item is null || item.VideoGroupId == 0)
        {
            return emptyCollection;
        }

        var videoGroup = VideoGroups.GetById(item.VideoGroupId);
        if (videoGroup == null)
        {
            throw new InvalidKitchenVideoGroupException();
        }

        // From 49.0250, routing overrides are matched against the menu item ids of every item on
        // the order. Earlier versions match the order entries' own ids.
        var itemIds = CurrentStateVersion >= 49.0250m
            ? order.Entries.Items.Select(i => i.ItemId)
            : order.Entries.Items.Select(i => i.Id);

        return GetAllKitchenQueueIds(videoGroup, itemIds, destinationId, includeReroutes,
            includeBumpToAnotherVideoGroup);
    }

    /// <summary>
    ///     Gets the kitchen queue Ids of the item, including kitchen queue reroutes.
    /// </summary>
    /// <param name="order">The order containing the item.</param>
    /// <param name="item">The primary item associated with the order.</param>
    /// <param name="destination">The destination identifier.</param>
    /// <returns>
    ///     List of Kitchen Queue Ids.
    /// </returns>
    public IEnumerable<int> GetItemKitchenQueueIdsIncludingReroute(
        Order order,
        Item item,
        int destination)
    {
        return GetItemKitchenQueueIds(order, item, destination, true, false);
    }

    /// <summary>
    ///     Gets item level kitchen queue Ids which include kitchen Queue reroutes and kitchen queue
    ///     referenced in bump to video group.
    /// </summary>
    /// <param name="order">The order to which the item belongs</param>
    /// <param name="item">Specific menu item</param>
    /// <param name="destinationId">Order destination</param>
    /// <returns>Kitchen Queue ids.</returns>
    public IEnumerable<int> GetItemKitchenQueueIdsWhenSending(
        Order order,
        Item item,
        int destinationId)
    {
        return GetItemKitchenQueueIds(order, item, destinationId, true, true);
    }

    /// <summary>
    ///     Gets the kitchen queue Ids of the item, without kitchen queue reroutes.
    /// </summary>
    /// <param name="order">The order containing the item.</param>
    /// <param name="item">The primary item associated with the order.</param>
    /// <param name="destination">The destination identifier.</param>
    /// <returns>
    ///     List of Kitchen Queue Ids.
    /// </returns>
    public IEnumerable<int> GetItemKitchenQueueIdsWithoutReroute(
        Order order,
        Item item,
        int destination)
    {
        return GetItemKitchenQueueIds(order, item, destination, false, false);
    }

    /// <summary>
    ///     Gets item modifier list from item modifiers
    /// </summary>
    /// <param name="modifiers">Current Order Item</param>
    /// <param name="code">mod code type</param>
    /// <param name="modifierGroupId">
    ///     OPTIONAL: Use this ONLY when you want to ONLY include a specific modifierGroups modifiers,
    ///     otherwise should leave off or provide null
    /// </param>
    /// <returns></returns>
    public List<OrderItemModifier> GetItemModifiersByCodeGroup(OrderItemModifiers modifiers, ModCodeType code,
        int? modifierGroupId)
    {
        return _orderSettingsHelper.GetItemModifiersByCodeGroup(modifiers, code, ModifierCodes, modifierGroupId);
    }

    /// <summary>
    ///     Gets the kitchen queue Ids that have been entered via an <see cref="Item"/> or any
    ///     <see cref="Destination"/> level overrides that are overriding the default kitchen destinations.
    /// </summary>
    /// <param name="videoGroup">The configuration to verify against the item and destination</param>
    /// <param name="item">The primary order item for which to search the entity overrides.</param>
    /// <param name="destinationId">The ID of the destination that has orders to be routed to configured kitchen queues.</param>
    /// <returns></returns>
    public IEnumerable<int> GetItemOverrideKitchenQueueIds(VideoGroup videoGroup, Item item, int destinationId)
    {
        if (videoGroup == null)
        {
            throw new InvalidKitchenVideoGroupException();
        }

        // A null video group throws. A null item or a group with no overrides gives an empty
        // sequence.
        if (item == null || videoGroup.Overrides.Count == 0)
        {
            return Enumerable.Empty<int>();
        }

        // Only this item's id is matched, and the first matching override wins.
        var itemIds = new[] {item.Id};

        VideoGroupRoutingOverride overrideConfiguration = null;

        foreach (var tempItemRoutingOverride in videoGroup.Overrides)
        {
            var tmpOverride = GetItemRoutingOverride(tempItemRoutingOverride, itemIds, destinationId);
            if (tmpOverride is not null)
            {
                overrideConfiguration = tmpOverride;
                break;
            }
        }

        if (overrideConfiguration is not null)
        {
            return overrideConfiguration.KitchenQueueIds.AsEnumerable();
        }

        return Enumerable.Empty<int>();
    }

    /// <summary>
    ///     Gets the item state.
    /// </summary>
    /// <param name="itemId">Item Id.</param>
    /// <returns>Item state for a specific item with the specified ID.</returns>
    public ItemState GetItemState(int itemId)
    {
        ItemState itemState;
        lock (LockObject)
        {
            // Created on first request for configured items only. An unknown id returns null and
            // is not cached.
            if (!_itemState.TryGetValue(itemId, out itemState))
            {
                var item = Items.GetById(itemId);
                if (item == null)
                {
                    return null;
                }

                itemState = new ItemState(item);
                _itemState.Add(itemId, itemState);
            }
        }

        return itemState;
    }

    /// <summary>
    ///     Gets all item state, keyed by item identifier.
    /// </summary>
    /// <returns>The Dictionary<System.Int32, State.ItemState /> .</returns>
    public IDictionary<int, ItemState> GetItemState()
    {
        // A shallow copy: the dictionary is new, but the ItemState objects are shared.
        return new Dictionary<int, ItemState>(_itemState);
    }

    /// <summary>
    ///     Gets the kitchen item description for the item
    /// </summary>
    /// <param name="orderItemDescription"></param>
    /// <param name="itemId"></param>
    /// <param name="useAlternativeKitchenName">When true, use the alternative kitchen name if available.</param>
    /// <returns></returns>
    public string GetKitchenItemDescription(string orderItemDescription, int itemId, bool useAlternativeKitchenName)
    {
        var item = Items.GetById(itemId);
        if (item != null)
        {
            // Items that ask for a name keep the entered description even when an alternate
            // kitchen name exists. An unknown item id also keeps it.
            if (item.AskName)
            {
                return orderItemDescription;
            }

            if (useAlternativeKitchenName && !string.IsNullOrEmpty(item.AlternateKitchenName))
            {
                return item.AlternateKitchenName;
            }
        }

        return orderItemDescription;
    }

    /// <summary>
    ///     Get a kitchen order Id for the given order, for each queue
    /// </summary>
    /// <param name="order">Order instance</param>
    /// <returns>
    ///     This method will return a dictionary keyed by QueueId, of the kitchen order id given the provided order on that
    ///     queue
    /// </returns>
    public Dictionary<int, int> GetKitchenOrderIdsByQueueId(Order order)
    {
        if (order == null)
        {
            throw new ArgumentNullException("order");
        }

        var result = new Dictionary<int, int>();
        foreach (var kitchenQueue in KitchenQueues.Keys)
        {
            var queueId = kitchenQueue;
            var states = GetKitchenQueueState(queueId);

            // A kitchen order counts only if it belongs to the order and one of its items matches
            // an order item by both item id and order time. A kitchen order whose items match no
            // current entry is skipped.
            var kitchenOrder = states?.KitchenOrders.Values.Where(
                kitchenOrder => kitchenOrder.OrderId == order.Id).FirstOrDefault(
                kitchenOrder => kitchenOrder.Items.Any(
                    kitchenOrderItem => order.Entries.Items.Any(
                        orderItem => orderItem.ItemId == kitchenOrderItem.ItemId &&
                                     orderItem.OrderTime == kitchenOrderItem.OrderTime)));

            if (kitchenOrder != null)
            {
                result.Add(queueId, kitchenOrder.Id);
            }
        }

        if (result.Any())
        {
            return result;
        }

        // Returns null, not an empty dictionary, when no queue holds the order.
        return null;
    }

    /// <summary>
    ///     Get a kitchen order Id for the given order and ShowUnsentOrders on or off, for each queue
    /// </summary>
    /// <param name="order">Order instance</param>
    /// <param name="isShowUnsentOrdersOn">if true only on queues where ShowUnsentOrders is on, false to set to off</param>
    /// <returns>
    ///     This method will return a dictionary keyed by QueueId, of the kitchen order id given the provided order on that
    ///     queue
    /// </returns>
    public Dictionary<int, int> GetKitchenOrderIdsByQueueId(Order order, bool isShowUnsentOrdersOn)
    {
        if (order == null)
        {
            throw new ArgumentNullException("order");
        }

        var result = new Dictionary<int, int>();
        foreach (var kitchenQueue in KitchenQueues.Keys)
        {
            var queueId = kitchenQueue;

            // Only queues whose ShowUnsentOrders equals the flag are searched.
            if (KitchenQueues[queueId].ShowUnsentOrders == isShowUnsentOrdersOn)
            {
                var states = GetKitchenQueueState(queueId);

                var kitchenOrder = states?.KitchenOrders.Values.Where(
                    kitchenOrder => kitchenOrder.OrderId == order.Id).FirstOrDefault(
                    kitchenOrder => kitchenOrder.Items.Any(
                        kitchenOrderItem => order.Entries.Items.Any(
                            orderItem => orderItem.ItemId == kitchenOrderItem.ItemId &&
                                         orderItem.OrderTime == kitchenOrderItem.OrderTime)));

                if (kitchenOrder != null)
                {
                    result.Add(queueId, kitchenOrder.Id);
                }
            }
        }

        if (result.Any())
        {
            return result;
        }

        return null;
    }

    /// <summary>
    ///     Get a kitchen orderIds for the given orderId for each queue
    /// </summary>
    /// <param name="orderId">Order Id</param>
    /// <returns>
    ///     This method will return a dictionary keyed by QueueId, a list of kitchen orders for that queue.
    /// </returns>
    public Dictionary<int, List<KitchenOrder>> GetKitchenOrders(long orderId)
    {
        var result = new Dictionary<int, List<KitchenOrder>>();
        foreach (var kitchenQueue in KitchenQueues.Keys)
        {
            var queueId = kitchenQueue;
            var states = GetKitchenQueueState(queueId);

            var kitchenOrders = states?.KitchenOrders.Values
                .Where(kitchenOrder => kitchenOrder.OrderId == orderId)
                .ToList();

            if (kitchenOrders is not null && kitchenOrders.Any())
            {
                result.Add(queueId, kitchenOrders);
            }
        }

        // Unlike GetKitchenOrderIdsByQueueId, this returns an empty dictionary when nothing
        // matches.
        return result;
    }

    /// <summary>
    ///     Get a kitchen orderIds for the given orderId for each queue
    /// </summary>
    /// <param name="order">Order to get query kitchenOrders for</param>
    /// <returns>
    ///     This method will return a dictionary keyed by QueueId, a list of kitchen orders for that queue.
    /// </returns>
    public Dictionary<int, List<KitchenOrder>> GetKitchenOrders(Order order)
    {
        if (order == null)
        {
            throw new ArgumentNullException("order");
        }

        return GetKitchenOrders(order.Id);
    }

    /// <summary>
    ///     Returns the <see cref="IKitchenQueueState" /> associated to the given ID.
    /// </summary>
    /// <param name="kitchenQueueId">The unique identifier, for a <see cref="KitchenQueue" />, to lookup in the state object</param>
    /// <returns>A <see cref="IKitchenQueueState" />; Null if specified value was not found</returns>
    public IKitchenQueueState GetKitchenQueueState(int kitchenQueueId)
    {
        KitchenQueueState kitchenQueueState;
        lock (LockObject)
        {
            if (!_kitchenQueueState.TryGetValue(kitchenQueueId, out kitchenQueueState))
            {
                if (KitchenQueues.GetById(kitchenQueueId) == null)
                {
                    return null;
                }

                // Initialized before it is stored, so callers of this method never receive an
                // uninitialized queue state.
                kitchenQueueState = new KitchenQueueState(kitchenQueueId, CurrentStateVersion);
                kitchenQueueState.Initialize(this, this);
                _kitchenQueueState.Add(kitchenQueueId, kitchenQueueState);
            }
        }

        return kitchenQueueState;
    }

    public IList<KeyValuePair<int, KitchenQueueState>> GetKitchenQueueStates()
    {
        // In 38.1280 to 39.0000 and from 39.0720, states are created for configured queues that
        // lack one. The count comparison only skips that work when the sizes already match. The
        // result is a snapshot list, not a live view.
        if (CurrentStateVersion >= 38.1280m
            && CurrentStateVersion < 39.0000m
            || CurrentStateVersion >= 39.0720m)
        {
            if (_kitchenQueueState.Count != KitchenQueues.Count)
            {
                var missingQueues =
                    KitchenQueues.Select(i => i.Key).Except(
                    _kitchenQueueState.Select(i => i.Key));
                missingQueues.ForEach(i => GetKitchenQueueState(i));
            }
        }

        return _kitchenQueueState.ToList();
    }

    /// <summary>
    ///     Returns the kitchen terminal id on which the given order should be added.
    /// </summary>
    /// <param name="queue">The kitchen queue to which the given order is to be added.</param>
    /// <param name="order">The order that could add on the queue.</param>
    /// <returns>
    ///     Terminal id which has been returned by this function.
    /// </returns>
    [Obsolete("Obsolete in 5.1 due to the introduction of KitchenView and rework of Load Balancing")]
    public int GetKitchenTerminalIdToAddOrder(KitchenQueue queue, Order order)
    {
        // An order already balanced to a terminal stays there. Otherwise the available terminal
        // with the fewest order items is chosen, and ties go to the lower highest-queue-index.
        var queueOrders = GetKitchenQueueState(queue.Id).KitchenOrders.Values.AsEnumerable()
            .ToList();

        //Check if the order already has the same loadbalance terminal id that we are looking for, if so return that id.
        var currentLoadBalanceId = queueOrders.FirstOrDefault(i => i.OrderId == order.Id)
            ?.LoadBalanceKitchenViewId ?? 0;

        // A non-zero id means another kitchen order of the same order is already on a terminal, so
        // the whole order keeps to that one terminal.
        if (currentLoadBalanceId != 0)
        {
            return currentLoadBalanceId;
        }

        var overrideHelper = new LoadBalanceOverrideHelper(CurrentStateVersion);
        var availableTerminalIds = overrideHelper.GetKitchenTerminalIdsAvailableForLoadBalancing(
            Terminals, _terminalState, queue, order);
        // -1 marks that no candidate has been taken yet. With no available terminals the loop
        // never runs and 0 is returned.
        var orderItemCountOfCurrentTerminal = -1;
        var kitchenTerminalIdToReturn = 0;
        var kitchenQueueIndexOfCurrentTerminal = 0;
        // Example: A has 5 items (index 2), B has 3 (index 4), C has 3 (index 1). A is taken
        // first, B replaces it with fewer items, and C wins the tie with its lower index. The tie
        // rule is skipped while the current pick's index is 0.
        foreach (var terminalId in availableTerminalIds)
        {
            var orderItemCountOfInnerTerminal = overrideHelper.GetOrderItemCountForKitchenTerminal(
                queueOrders, terminalId);
            var kitchenQueueIndexOfInnerTerminal = overrideHelper.GetHighestKitchenQueueIndexForKitchenTerminal(
                queueOrders,
                terminalId);

            //Setting default order item count of current terminal to be the first available terminal in the loop.
            if (orderItemCountOfCurrentTerminal == -1)
            {
                orderItemCountOfCurrentTerminal = orderItemCountOfInnerTerminal;
                kitchenTerminalIdToReturn = terminalId;
                kitchenQueueIndexOfCurrentTerminal = kitchenQueueIndexOfInnerTerminal;
            }

            if (orderItemCountOfInnerTerminal < orderItemCountOfCurrentTerminal)
            {
                // If the order item count is less than the order item count of the current terminal
                // then set the current terminal to the inner terminal.
                orderItemCountOfCurrentTerminal = orderItemCountOfInnerTerminal;
                kitchenTerminalIdToReturn = terminalId;
                kitchenQueueIndexOfCurrentTerminal = kitchenQueueIndexOfInnerTerminal;
            }
            else if (
                orderItemCountOfInnerTerminal == orderItemCountOfCurrentTerminal
                && kitchenQueueIndexOfCurrentTerminal != 0
                && kitchenQueueIndexOfInnerTerminal < kitchenQueueIndexOfCurrentTerminal)
            {
                //If the order item counts are equal, prefer the terminal with the lower kitchen queue index.
                orderItemCountOfCurrentTerminal = orderItemCountOfInnerTerminal;
                kitchenTerminalIdToReturn = terminalId;
                kitchenQueueIndexOfCurrentTerminal = kitchenQueueIndexOfInnerTerminal;
            }
        }

        return kitchenTerminalIdToReturn;
    }

    /// <summary>
    ///     Gets the lane state.
    /// </summary>
    /// <param name="laneId">Lane ID.</param>
    /// <returns>Lane state.</returns>
    public LaneState GetLaneState(int laneId)
    {
        LaneState laneState;
        lock (LockObject)
        {
            if (!_laneState.TryGetValue(laneId, out laneState))
            {
                var laneSettings = Lanes.GetById(laneId);
                if (laneSettings == null)
                {
                    return null;
                }

                laneState = new LaneState(laneSettings, CurrentStateVersion);
                _laneState.Add(laneId, laneState);
            }
        }

        return laneState;
    }

    /// <summary>
    ///     Gets the last bumped item from specific kitchen order.
    /// </summary>
    /// <param name="kitchenQueueId">Kitchen Queue Id</param>
    /// <returns>Last bumped item from kitchen order</returns>
    public KitchenOrderItem GetLastBumpedItem(int kitchenQueueId)
    {
        var kitchenQueueState = GetKitchenQueueState(kitchenQueueId);
        var kitchenQueueItems = new List<KitchenOrderItem>();
        foreach (var kitchenOrderItems in kitchenQueueState.KitchenOrders.Values)
        {
            foreach (var item in kitchenOrderItems.Items)
            {
                // Only items bumped from this queue count. The latest BumpTime wins, and null is
                // returned when there are none.
                if (!item.IsBumped || item.BumpQueueId != kitchenQueueId)
                {
                    continue;
                }

                kitchenQueueItems.Add(item);
            }
        }

        return kitchenQueueItems.OrderByDescending(i => i.BumpTime).FirstOrDefault();
    }

    /// <summary>
    ///     This method gets the last bumped kitchen order.
    /// </summary>
    /// <param name="kitchenQueueId">Kitchen queue identifier.</param>
    /// <returns>The last bumped order.</returns>
    public IKitchenOrder GetLastBumpedOrder(int kitchenQueueId)
    {
        // Every kitchen order on the queue is compared by BumpTime, bumped or not.
        return GetKitchenQueueState(kitchenQueueId)
            .KitchenOrders.Values.OrderByDescending(i => i.BumpTime).FirstOrDefault();
    }

    /// <summary>
    ///     Gets the last checkout for a given till number.
    /// </summary>
    /// <param name="tillNumber">Till number.</param>
    /// <returns>Last checkout on till.</returns>
    public Checkout GetLastTillCheckout(int tillNumber)
    {
        // Checkouts are kept in insertion order, so the most recently added one for the till is
        // returned, or null when the till has none.
        return _checkouts.LastOrDefault(i => i.TillNumber == tillNumber);
    }

    /// <summary>
    ///     Gets the highest kitchen order send number in kitchen queues.
    /// </summary>
    /// <param name="registerOrderId">Register order Id.</param>
    /// <returns>Highest send number.</returns>
    public short GetMaxKitchenOrderSendNumber(long registerOrderId)
    {
        var maxSendNumber = (short)0;
        // Orders with no merged send numbers contribute 0, so the result is 0 when no queue holds
        // the order. Example: merged numbers {1, 3} on one queue and {2} on another give 3.
        var sentNumbers = GetKitchenQueueStates()
            .SelectMany(
                i => i.Value.KitchenOrders.Values.Where(ko => ko.OrderId == registerOrderId)
            )
            .Select(x => x.MergedSendNumbers.DefaultIfEmpty(0).Max()).ToList();

        if (sentNumbers.Count > 0)
        {
            maxSendNumber = (short)sentNumbers.Max();
        }

        return maxSendNumber;
    }

    /// <summary>
    ///     Get the next transaction number for tracing purpose
    /// </summary>
    /// <param name="terminalId"></param>
    /// <returns></returns>
    public short GetNextMerchantAccountTransactionNumber(
        MerchantAccountType merchantAccountType,
        int terminalId)
    {
        // The lock serializes callers, so requests for the same account type are handled one at a
        // time.
        lock (LockObject)
        {
            var merchantAccountState =
                MerchantAccountState.GetOrCreateValue(merchantAccountType);
            return merchantAccountState.GetNextTransactionNumber(terminalId, Terminals);
        }
    }

    /// <summary>
    ///     This method will find all normal modifiers in an orderItem
    ///     this works with having a provided modifier group ID.
    ///     When a modifierGroupId is NOT provided, it will include ALL normal modifiers
    /// </summary>
    /// <param name="modifiers"></param>
    /// <param name="modifierGroupId">
    ///     OPTIONAL: use this when you want to only aggregate from a specific modifierGroup's
    ///     modifiers
    /// </param>
    /// <returns>List<OrderItemModifier></returns>
    public List<OrderItemModifier> GetNormalItemModifiers(OrderItemModifiers modifiers, int? modifierGroupId)
    {
        // A null group id includes normal modifiers from every group.
        return GetItemModifiersByCodeGroup(modifiers, ModCodeType.Normal, modifierGroupId);
    }

    /// <summary>
    ///     This method will find all normal modifiers in an orderItem
    ///     this works with having a provided modifier group ID.
    ///     When a modifierGroupId is NOT provided, it will include ALL normal modifiers
    /// </summary>
    /// <param name="item"></param>
    /// <param name="modifierGroupId">
    ///     OPTIONAL: use this when you want to only aggregate from a specific modifierGroup's
    ///     modifiers
    /// </param>
    /// <returns>List<OrderItemModifier></returns>
    public List<OrderItemModifier> GetNormalItemModifiers(OrderItemBase item, int? modifierGroupId)
    {
        return GetNormalItemModifiers(item.Modifiers, modifierGroupId);
    }

    /// <summary>
    ///     Gets the destinations available for online ordering.
    /// </summary>
    /// <returns>List of items.</returns>
    public List<Destination> GetOnlineOrderingDestinations()
    {
        return _orderSettingsHelper.GetOnlineOrderingDestinations(this);
    }

    /// <summary>
    ///     Gets an open order given an order identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <returns>Order.</returns>
    public Order GetOpenOrder(long orderId)
    {
        var order = Orders.GetById(orderId);
        if (order == null)
        {
            throw new InvalidOrderException();
        }

        if (order.Closed)
        {
            throw new OrderClosedException();
        }

        return order;
    }

    /// <summary>
    ///     Gets the open orders.
    /// </summary>
    /// <returns>Orders.</returns>
    public Orders GetOpenOrders()
    {
        var orders = new Orders();
        lock (LockObject)
        {
            // A new Orders collection is returned, holding the same order objects.
            orders.AddRange(Orders.Where(i => !i.Value.Closed));
        }

        return orders;
    }

    /// <summary>
    ///     Gets an order given an order identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <param name="includeFutureDateOrders">
    ///     Flag indicating whether to also get the order if it is a future-date order that
    ///     loaded on from the host
    /// </param>
    /// <returns>OrderObject.</returns>
    public Order GetOrder(long orderId, bool includeFutureDateOrders)
    {
        var order = Orders.GetById(orderId);
        // The host is asked only when the order is not held locally and future-date orders were
        // requested. The result may still be null.
        if (order == null && includeFutureDateOrders)
        {
            order = Host.GetFutureDateOrder(this.LocationId, orderId);
        }

        return order;
    }

    /// <summary>
    ///     Get an order item given an order identifier and item identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <param name="orderItemId">Order item identifier.</param>
    /// <param name="checkModifiers">Whether modifiers are also searched.</param>
    /// <param name="checkOpenOrder">Whether the order must be open.</param>
    /// <returns>Order item.</returns>
    public OrderItem GetOrderItem(
        long orderId, int orderItemId, bool checkModifiers = false, bool checkOpenOrder = true)
    {
        Order order = null;
        // With checkOpenOrder, a closed order throws OrderClosedException. Otherwise any existing
        // order is searched.
        if (checkOpenOrder)
        {
            order = GetOpenOrder(orderId);
        }
        else
        {
            order = Orders.GetById(orderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }
        }

        // Below 38.1080, and from 39.0000 up to 39.0510, modifiers are never searched and
        // checkModifiers has no effect. Later versions resolve a modifier id to its parent item.
        if (CurrentStateVersion < 38.1080m ||
            CurrentStateVersion >= 39.0000m && CurrentStateVersion < 39.0510m)
        {
            var orderItem = (OrderItem)order.Entries.GetById(orderItemId, CurrentStateVersion, false);
            if (orderItem == null)
            {
                throw new OrderItemNotFoundException();
            }

            return orderItem;
        }

        var entry = order.Entries.GetById(orderItemId, CurrentStateVersion, checkModifiers);
        if (entry is OrderItem item)
        {
            return item;
        }

        if (entry is OrderItemModifier modifier)
        {
            return order.GetParentOrderItem(modifier, CurrentStateVersion);
        }

        throw new OrderItemNotFoundException();
    }

    /// <summary>
    ///     Gets an order item given an order identifier and item identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <param name="orderItemId">Order item identifier.</param>
    /// <returns>Order item.</returns>
    public OrderItem GetOrderItemByOrderIdAndItemId(long orderId, int orderItemId)
    {
        var order = Orders.GetById(orderId);
        if (order == null)
        {
            throw new InvalidOrderException();
        }

        var orderItem = order.Entries.GetById(orderItemId, CurrentStateVersion, false) as OrderItem;
        if (orderItem != null)
        {
            return orderItem;
        }

        throw new OrderItemNotFoundException();
    }

    /// <summary>
    ///     Gets the order name given the order identifier.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <returns>Order name given ID.</returns>
    public string GetOrderName(long orderId)
    {
        // Monitor locks are reentrant, so locking here and again inside GetOrderName(Order) does
        // not block.
        lock (LockObject)
        {
            var order = Orders.GetById(orderId);
            if (order == null)
            {
                return string.Empty;
            }

            return GetOrderName(order);
        }
    }

    /// <summary>
    ///     Gets the order name.
    /// </summary>
    /// <param name="order">Order.</param>
    /// <returns>Order name given order.</returns>
    public string GetOrderName(Order order)
    {
        lock (LockObject)
        {
            // Naming precedence: a party at a known table, then a tab party, then an order without
            // a party, then the party's name. An order without a party uses its own name if set,
            // "New Order" for number -1, otherwise its lane prefix or "Order" plus the number.
            var party = Parties.GetById(order.PartyId);
            if (party != null)
            {
                var table = Tables.GetById(party.TableId);
                if (table != null)
                {
                    // Example: table "12", and party.GetOrderNumber giving 2 in a party of three
                    // orders, yields "Table 12:2". A lone order gets no suffix.
                    return $"Table {table.Name}{GetOrderSuffix(order.Id)}";
                }
            }

            if (party is {IsTab: true})
            {
                // Future orders on a tab show the bare party name, without "Tab: ".
                if (order.IsFutureOrder)
                {
                    return $"{party.Name}{GetOrderSuffix(order.Id)}";
                }

                return $"Tab: {party.Name}{GetOrderSuffix(order.Id)}";
            }

            if (party == null)
            {
                if (!string.IsNullOrEmpty(order.Name))
                {
                    return order.Name;
                }

                if (order.Number == -1)
                {
                    return "New Order";
                }

                var lane = Lanes.GetById(order.LaneId);
                if (lane == null)
                {
                    return $"Order {order.Number}{GetOrderSuffix(order.Id)}";
                }

                // Example: lane prefix "D" and order number 45 give "D45".
                return $"{lane.Prefix}{order.Number}{GetOrderSuffix(order.Id)}";
            }

            return $"{GetPartyName(party)}{GetOrderSuffix(order.Id)}";
        }
    }

    /// <summary>
    ///     Gets the phone number associated with the order
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <returns>Order phone number.</returns>
    public string GetOrderPhoneNumber(long orderId)
    {
        var order = Orders.GetById(orderId);
        if (order == null)
        {
            return string.Empty;
        }

        var delivery = order.Delivery;

        // Phone precedence: with an assigned customer and a delivery, the customer number matching
        // the delivery's phone id, else the delivery's own number. With a customer and no
        // delivery, the preferred number. Then the future order's phone, then the delivery number,
        // otherwise empty.
        if (order.CustomerAssigned)
        {
            // The customer comes from the host, so Host must be set when a customer is assigned.
            var customer = Host.GetCustomer(order.CustomerId);
            if (customer != null)
            {
                if (delivery != null)
                {
                    var phoneNumber = customer.PhoneNumbers
                        .Where(p => p.Id == delivery.PhoneNumberId)
                        .FirstOrDefault();

                    if (phoneNumber != null)
                    {
                        return phoneNumber.FormattedPhoneNumberWithExtension;
                    }

                    if (delivery.PhoneNumber != null)
                    {
                        return delivery.PhoneNumber.FormattedPhoneNumberWithExtension;
                    }
                }
                else
                {
                    var preferredPhoneNumber = customer.PreferredPhoneNumber;
                    if (preferredPhoneNumber != null)
                    {
                        return preferredPhoneNumber.FormattedPhoneNumberWithExtension;
                    }
                }
            }
        }

        if (order.FutureOrder is not null && !string.IsNullOrEmpty(order.FutureOrder.CustomerPhone))
        {
            return order.FutureOrder.CustomerPhone;
        }

        if (delivery is not null && delivery.PhoneNumber is not null)
        {
            return delivery.PhoneNumber.FormattedPhoneNumberWithExtension;
        }

        return string.Empty;
    }

    /// <summary>
    ///     Gets the order queued to display by sent time.
    /// </summary>
    /// <param name="queue">Kitchen queue</param>
    /// <returns>Orders to display by sent time.</returns>
    [Obsolete]
    public KitchenOrderList GetOrdersToDisplayBySentTime(KitchenQueue queue)
    {
        lock (LockObject)
        {
            var source = GetAllOrdersBySentTime(queue);
            var destination = new KitchenOrderList();

            foreach (var uncompletedKitchenOrder in source)
            {
                if (!uncompletedKitchenOrder.IsBumped)
                {
                    destination.Add(uncompletedKitchenOrder);
                }
            }

            return destination;
        }
    }

    /// <summary>
    ///     Gets a party's name from the party object.
    /// </summary>
    /// <param name="party">Party object.</param>
    /// <returns>Party name.</returns>
    public string GetPartyName(Party party)
    {
        lock (LockObject)
        {
            if (party is not null)
            {
                var table = Tables.GetById(party.TableId);
                if (table is not null)
                {
                    return $"Table {table.Name}";
                }
            }

            if (party.IsTab)
            {
                if (party.HasFutureOrders)
                {
                    return party.Name;
                }

                return $"Tab: {party.Name}";
            }

            var result = string.Empty;

            // A named party uses its name. An unnamed one uses its lane prefix and lane number, so
            // "D" and 7 give "D7". An empty name with lane number -1 gives "New Order".
            if (party.Name == string.Empty)
            {
                if (party.LaneNumber != -1)
                {
                    var lane = Lanes.GetById(party.LaneId);
                    result = $"{(lane == null ? "" : lane.Prefix)}{party.LaneNumber}";
                }
            }
            else
            {
                result = party.Name;
            }

            if (result == string.Empty && party.LaneNumber == -1)
            {
                return "New Order";
            }

            return result;
        }
    }

    /// <summary>
    ///     Gets a party's order number given an order.
    /// </summary>
    /// <param name="order">Order object.</param>
    /// <returns>Party order number given order.</returns>
    public int GetPartyOrderNumber(Order order)
    {
        // Orders outside a party use their own number. Party orders take the number of the party's
        // first order, falling back to their own when the party is missing or has none.
        if (order.PartyId == 0)
        {
            return order.Number;
        }

        var party = Parties.GetById(order.PartyId);
        var firstOrder = party?.Orders.FirstOrDefault();

        if (firstOrder == null)
        {
            return order.Number;
        }

        return firstOrder.Value.Value.Number;
    }

    /// <summary>
    ///     Gets the petty account state.
    /// </summary>
    /// <param name="pettyAccountId">Petty account identifier.</param>
    /// <returns>Petty account state.</returns>
    public PettyAccountState GetPettyAccountState(int pettyAccountId)
    {
        PettyAccountState pettyAccountState;
        lock (LockObject)
        {
            if (!_pettyAccountState.TryGetValue(pettyAccountId, out pettyAccountState))
            {
                if (PettyAccounts.GetById(pettyAccountId) == null)
                {
                    return null;
                }

                pettyAccountState = new PettyAccountState();
                _pettyAccountState.Add(pettyAccountId, pettyAccountState);
            }
        }

        return pettyAccountState;
    }

    /// <summary>
    ///     Gets the previously bumped orders queued to display by sent time.
    /// </summary>
    /// <param name="queue">Kitchen queue</param>
    /// <returns>Bumped Orders to display by sent time.</returns>
    public KitchenOrderList GetPreviouslyBumpedOrdersBySentTime(KitchenQueue queue)
    {
        lock (LockObject)
        {
            var source = GetAllOrdersBySentTime(queue);
            var destination = new KitchenOrderList();

            foreach (var bumpedKitchenOrder in source)
            {
                if (bumpedKitchenOrder.IsBumped)
                {
                    destination.Add(bumpedKitchenOrder);
                }
            }

            return destination;
        }
    }

    /// <summary>
    ///     Gets the printer state.
    /// </summary>
    /// <param name="printerId">Printer identifier.</param>
    /// <returns>Printer state.</returns>
    public PrinterState GetPrinterState(int printerId)
    {
        PrinterState printerState;
        lock (LockObject)
        {
            if (!_printerState.TryGetValue(printerId, out printerState))
            {
                if (Printers.GetById(printerId) == null)
                {
                    return null;
                }

                printerState = new PrinterState();
                _printerState.Add(printerId, printerState);
            }
        }

        return printerState;
    }

    /// <summary>
    ///     Return a list of queues that currently have a ticket with the specific registerOrderId & sendNumber on it
    /// </summary>
    /// <param name="registerOrderId">orderId of the specific order</param>
    /// <param name="sendNumber">sendNumber of the specific order</param>
    /// <returns></returns>
    public IList<int> GetQueuesUsingSendNumber(long registerOrderId, short sendNumber)
    {
        // Send number 0 never matches, so asking for 0 always returns an empty list.
        var queueIds = GetKitchenQueueStates()
            .Where(i => i.Value.KitchenOrders.Any(ko => (ko.Value.OrderId == registerOrderId)
                                                        && (ko.Value.SendNumber == sendNumber)
                                                        && (ko.Value.SendNumber != 0)))
            .Select(x => x.Value.Id).ToList();
        return queueIds;
    }

    /// <summary>
    ///     Gets the Scheduled Event state.
    /// </summary>
    /// <param name="scheduledEventId">Scheduled Event Id.</param>
    /// <returns>Scheduled Event State.</returns>
    public ScheduledEventState GetScheduledEventState(int scheduledEventId)
    {
        ScheduledEventState scheduledEventState;
        lock (LockObject)
        {
            if (!_scheduledEventState.TryGetValue(scheduledEventId, out scheduledEventState))
            {
                if (ScheduledEvents.GetById(scheduledEventId) == null)
                {
                    return null;
                }

                scheduledEventState = new ScheduledEventState();
                _scheduledEventState.Add(scheduledEventId, scheduledEventState);
            }
        }

        return scheduledEventState;
    }

    /// <summary>
    ///     Gets the next sequence number for a given source.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <returns>Next sequence number for source.</returns>
    public int GetSourceNextSequence(int source)
    {
        lock (LockObject)
        {
            // A missing source reads as 0, so its first sequence is 1. A stored 41 yields 42.
            // Nothing is written back here, so repeated calls return the same number until
            // SourceSequences changes.
            SourceSequences.TryGetValue(source, out var value);

            return value + 1;
        }
    }

    /// <summary>
    ///     Gets the station state.
    /// </summary>
    /// <param name="stationId">Station Id.</param>
    /// <returns>Station state.</returns>
    public StationState GetStationState(int stationId)
    {
        StationState stationState;
        lock (LockObject)
        {
            if (!_stationState.TryGetValue(stationId, out stationState))
            {
                if (Stations.GetById(stationId) == null)
                {
                    return null;
                }

                stationState = new StationState();
                _stationState.Add(stationId, stationState);
            }
        }

        return stationState;
    }

    /// <summary>
    ///     Gets the table state.
    /// </summary>
    /// <param name="tableId">Table identifier.</param>
    /// <returns>Table state.</returns>
    public TableState GetTableState(int tableId)
    {
        TableState tableState;
        lock (LockObject)
        {
            if (!_tableState.TryGetValue(tableId, out tableState))
            {
                if (Tables.GetById(tableId) == null)
                {
                    return null;
                }

                tableState = new TableState();
                _tableState.Add(tableId, tableState);
            }
        }

        return tableState;
    }

    /// <summary>
    ///     Gets the configured order confirmation displays that have a model and are not deleted.
    /// </summary>
    /// <returns>Order confirmation display settings, or null when no options are loaded.</returns>
    public List<OrderConfirmationDisplayOptions> GetOrderConfirmationDisplaySettings()
    {
        // Displays with model None, and deleted ones, are left out.
        return Options?.System?.OrderConfirmationDisplays
            .Where(ocds => ocds.Model != OrderConfirmationDisplayModel.None && !ocds.IsDeleted)
            .ToList();
    }

    /// <summary>
    ///     Gets the order confirmation display setting with the specified identifier.
    /// </summary>
    /// <param name="ocdId">Order confirmation display identifier.</param>
    /// <returns>Order confirmation display setting.</returns>
    public OrderConfirmationDisplayOptions GetOrderConfirmationDisplaySetting(int ocdId)
    {
        return Options.System.OrderConfirmationDisplays.Find(kvp => kvp.Id == ocdId);
    }

    /// <summary>
    ///     Gets the order confirmation display state, initializing or refreshing it from settings.
    /// </summary>
    /// <returns>Order confirmation display state.</returns>
    public OrderConfirmationDisplayState GetOrderConfirmationDisplayState()
    {
        lock (LockObject)
        {
            // The first call fills the state from settings. Later calls reconcile it, keeping
            // existing display objects.
            if (!IsOrderConfirmationDisplayStateInitialized())
            {
                InitializeOrderConfirmationDisplayState();
            }
            else
            {
                UpdateOrderConfirmationDisplayState();
            }

            return _orderConfirmationDisplayState;
        }
    }

    /// <summary>
    ///     Gets the tender state.
    /// </summary>
    /// <param name="tenderId">Tender identifier.</param>
    /// <returns>Tender state.</returns>
    public TenderState GetTenderState(int tenderId)
    {
        TenderState tenderState;
        lock (LockObject)
        {
            if (!_tenderState.TryGetValue(tenderId, out tenderState))
            {
                if (Tenders.GetById(tenderId) == null)
                {
                    return null;
                }

                tenderState = new TenderState();
                _tenderState.Add(tenderId, tenderState);
            }
        }

        return tenderState;
    }

    /// <summary>
    ///     Gets the terminal state.
    /// </summary>
    /// <param name="terminalId">Terminal identifier.</param>
    /// <returns>Terminal state.</returns>
    public TerminalState GetTerminalState(int terminalId)
    {
        TerminalState terminalState;
        lock (LockObject)
        {
            if (!_terminalState.TryGetValue(terminalId, out terminalState))
            {
                var terminal = Terminals.GetById(terminalId);
                if (terminal == null)
                {
                    return null;
                }

                // The state's type follows the terminal kind. CreateTerminalState throws
                // NotSupportedException for kinds other than kitchen and register.
                terminalState = CreateTerminalState(terminal);
                _terminalState.GetOrAdd(terminalId, terminalState);
            }
        }

        return terminalState;
    }

    /// <summary>
    ///     Gets the terminal state without taking the state lock.
    /// </summary>
    /// <param name="terminalId">Terminal identifier.</param>
    /// <returns>Terminal state.</returns>
    public TerminalState GetTerminalStateWithNoLock(int terminalId)
    {
        // Relies on the concurrent dictionary instead of LockObject.
        if (!_terminalState.TryGetValue(terminalId, out var terminalState))
        {
            var terminal = Terminals.GetById(terminalId);
            if (terminal == null)
            {
                terminalState = null;
            }
            else
            {
                terminalState = CreateTerminalState(terminal);
                try
                {
                    _terminalState.GetOrAdd(terminalId, terminalState);
                }
                catch (Exception)
                {
                }
            }
        }

        return terminalState;
    }

    /// <summary>
    ///     Gets all terminal states, creating missing ones.
    /// </summary>
    /// <returns>Terminal states keyed by terminal identifier.</returns>
    public IList<KeyValuePair<int, TerminalState>> GetTerminalStates()
    {
        // From 39.0790 only non-deleted terminals are filled in. In 38.1280 to 39.0000 and 39.0720
        // to 39.0790, all configured terminals are. Missing states come from GetTerminalState,
        // which locks per terminal.
        if (CurrentStateVersion >= 39.0790m)
        {
            var activeTerminals = Terminals.Where(x => !x.Value.IsDeleted);
            if (_terminalState.Count != activeTerminals.Count())
            {
                activeTerminals.Select(x => x.Key)
                    .Except(_terminalState.Select(t => t.Key))
                    .ForEach(x => GetTerminalState(x));
            }
        }
        else if (CurrentStateVersion >= 38.1280m && CurrentStateVersion < 39.0000m
                 || CurrentStateVersion >= 39.0720m && CurrentStateVersion < 39.0790m)
        {
            if (_terminalState.Count != Terminals.Count)
            {
                Terminals.Select(i => i.Key)
                    .Except(_terminalState.Select(i => i.Key))
                    .ForEach(i => GetTerminalState(i));
            }
        }

        return _terminalState.ToList();
    }

    /// <summary>
    ///     Returns a list of acceptable times for future orders.
    /// </summary>
    /// <param name="orderDate">Order date in UTC.</param>
    /// <param name="destinationId">Destination identifier.</param>
    /// <param name="useOnlineIncrements">Whether the online increments are used.</param>
    /// <returns>DateTime list</returns>
    public List<DateTime> GetValidFutureOrderTimes(DateTime orderDate, int destinationId, bool useOnlineIncrements)
    {
        return _orderSettingsHelper.GetValidFutureOrderTimes(
            orderDate, destinationId, useOnlineIncrements, BusinessDate, this, FutureOrderLeadTime);
    }

    /// <summary>
    ///     Determines whether there is an open order with activity.
    /// </summary>
    /// <param name="excludeFunc">Orders for which this returns true are ignored.</param>
    /// <param name="options">Open order options.</param>
    /// <returns><c>true</c> if an open order exists; otherwise, <c>false</c>.</returns>
    public bool HasOpenOrder(Predicate<Order> excludeFunc = null, OpenOrderOptions options = OpenOrderOptions.IncludeFuture)
    {
        lock (LockObject)
        {
            // An order counts when it is open, not training unless IncludeTraining is set, and not
            // excluded. A future order counts only with IncludeFuture and only while being edited.
            // It must also show activity: a non-deleted payment, a non-deleted non-reversal
            // deposit, or a non-deleted uncleared item.
            return Orders.Values.Any(i =>
                !i.Closed
                && (!i.Training || options.HasFlag(OpenOrderOptions.IncludeTraining))
                && (!i.IsFutureOrder
                    || options.HasFlag(OpenOrderOptions.IncludeFuture) && i.FutureOrder.IsBeingEdited)
                && (excludeFunc == null || !excludeFunc(i))
                && (i.Payments.Any(j => !j.Deleted)
                    || i.Deposits.Any(j => !j.Deleted && !j.IsReversal)
                    || i.Entries.Any(j => !j.Deleted
                                          && j.Type == OrderEntryType.Item
                                          && j is OrderItem {Cleared: false})));
        }
    }

    /// <summary>
    ///     Determines whether the auto-applied surcharge is valid for the order.
    /// </summary>
    public bool IsAutoAppliedSurchargeValidForOrder(Surcharge surcharge, Order order)
    {
        return _orderSettingsHelper.IsAutoAppliedSurchargeValidForOrder(
            surcharge, order, CurrentStateVersion, BusinessDate, Options, Destinations);
    }

    /// <summary>
    ///     Determines whether the loyalty award is available.
    /// </summary>
    public bool IsAwardAvailable(Customer customer, LoyaltyPlan plan, LoyaltyAward award, Order order, TerminalType terminalType)
    {
        lock (LockObject)
        {
            return _orderSettingsHelper.IsAwardAvailable(
                customer, plan, award, order, terminalType, Orders, BusinessDate, LocationId);
        }
    }

    /// <summary>
    ///     Determines whether the delivery zone surcharge is valid for the order.
    /// </summary>
    public bool IsDeliveryZoneSurchargeValidForOrder(Surcharge surcharge, Order order)
    {
        return _orderSettingsHelper.IsDeliveryZoneSurchargeValidForOrder(surcharge, order, Destinations);
    }

    /// <summary>
    ///     Determines whether the employee's current job is a delivery driver job.
    /// </summary>
    /// <param name="employeeId">Employee identifier.</param>
    public bool IsEmployeeCurrentlyDeliveryDriver(int employeeId)
    {
        var employeeState = GetEmployeeState(employeeId);
        // No current job, or a job not in settings, counts as not a driver.
        if (employeeState == null || employeeState.CurrentJob == null)
        {
            return false;
        }

        var job = Jobs.GetById(employeeState.CurrentJob.JobId);
        if (job == null)
        {
            return false;
        }

        return job.IsDeliveryDriver;
    }

    /// <summary>
    ///     Determines whether the employee's current job is a training job.
    /// </summary>
    /// <param name="employeeId">Employee identifier.</param>
    public bool IsEmployeeTraining(int employeeId)
    {
        lock (LockObject)
        {
            // GetEmployeeState never returns null. No current job, or a job not in settings,
            // counts as not training.
            var currentJob = GetEmployeeState(employeeId).CurrentJob;
            if (currentJob == null)
            {
                return false;
            }

            var job = Jobs.GetById(currentJob.JobId);
            if (job == null)
            {
                return false;
            }

            return job.Training;
        }
    }

    /// <summary>
    ///     Determines whether the order is for a future date.
    /// </summary>
    public bool IsOrderForFutureDate(Order order)
    {
        return _orderSettingsHelper.IsOrderForFutureDate(order, Options, ScheduledEvents, CurrentStateVersion, false);
    }

    /// <summary>
    ///     Determines whether another open order in the lane has the same name.
    /// </summary>
    public bool IsOrderNameDuplicated(long orderId, string orderName, int laneId, int employeeId)
    {
        // GetCurrentJob throws for an unknown or clocked-out employee before the lane checks run.
        // Jobs with LocationType None never flag duplicates.
        if (GetCurrentJob(employeeId).LocationType == LocationType.None)
        {
            return false;
        }

        if (laneId == 0)
        {
            return false;
        }

        if (Lanes.GetById(laneId).AllowDuplicateNames)
        {
            return false;
        }

        var laneState = GetLaneState(laneId);
        lock (LockObject)
        {
            // Only open orders of open parties in the lane, other than this one, are compared,
            // ignoring case under the current culture.
            return laneState.Parties.Values
                .Where(i => !i.Closed)
                .SelectMany(i => i.Orders.Values)
                .FirstOrDefault(i => !i.Closed
                                     && i.Id != orderId
                                     && string.Compare(i.Name, orderName, StringComparison.CurrentCultureIgnoreCase) == 0) != null;
        }
    }

    /// <summary>
    ///     Determines whether the pickup time falls on a future date.
    /// </summary>
    public bool IsOrderPickupTimeForFutureDate(DateTime orderPickupTime, bool isLocalTime = false)
    {
        return _orderSettingsHelper.IsOrderPickupTimeForFutureDate(
            orderPickupTime, Options, ScheduledEvents, CurrentStateVersion, isLocalTime);
    }

    /// <summary>
    ///     Determines whether another open party in the lane has the same name.
    /// </summary>
    public bool IsPartyNameDuplicated(long partyId, string partyName, int laneId)
    {
        // Lane 0 and lanes that allow duplicate names never flag duplicates.
        if (laneId == 0)
        {
            return false;
        }

        if (Lanes.GetById(laneId).AllowDuplicateNames)
        {
            return false;
        }

        var laneState = GetLaneState(laneId);
        lock (LockObject)
        {
            return laneState.Parties.Values.FirstOrDefault(
                i => !i.Closed
                     && i.Id != partyId
                     && string.Compare(i.Name, partyName, StringComparison.CurrentCultureIgnoreCase) == 0) != null;
        }
    }

    /// <summary>
    ///     Determines whether the requested date is past the cutoff.
    /// </summary>
    public bool IsPastCutoff(DateTime requestDate)
    {
        return _orderSettingsHelper.IsPastCutoff(requestDate, this);
    }

    /// <summary>
    ///     Determines whether the promotion is valid for the order entry.
    /// </summary>
    public bool IsPromotionValidForItem(Promotion promotion, OrderEntry entry, Order order, bool checkCount)
    {
        return _orderSettingsHelper.IsPromotionValidForItem(
            promotion, entry, order, checkCount, CurrentStateVersion, Options);
    }

    /// <summary>
    ///     Determines whether the order has items with deferred modifiers.
    /// </summary>
    public bool OrderHasDeferredOrderItems(Order order, bool showPosMessageBox)
    {
        return order != null && GetDeferredOrderItems(order).Any();
    }

    /// <summary>
    ///     Re-links the state objects to their settings and to each other.
    /// </summary>
    public override void ProcessAssociations()
    {
        lock (LockObject)
        {
            // Relinks objects stored by id: item states to items, kitchen terminal states to
            // terminals, lanes to parties, drawer states to tills, and parties to orders. Link
            // lists are cleared first, so repeated calls do not duplicate entries.
            base.ProcessAssociations();

            foreach (var itemState in _itemState)
            {
                itemState.Value.Item = Items[itemState.Key];
            }

            foreach (var terminalState in _terminalState)
            {
                if (terminalState.Value is KitchenTerminalState kitchenTerminalState)
                {
                    kitchenTerminalState.KitchenTerminal = (KitchenTerminal)Terminals[terminalState.Key];
                }
            }

            foreach (var lane in Lanes.Values)
            {
                // GetLaneState also creates state for any configured lane that lacks one.
                var laneState = GetLaneState(lane.Id);
                laneState.Settings = lane;
                laneState.Parties.Clear();
                foreach (var partyId in laneState.PartyIds)
                {
                    var party = Parties.GetById(partyId);
                    if (party != null)
                    {
                        laneState.AddParty(party);
                    }
                }
            }

            foreach (var cashDrawerState in _cashDrawerState)
            {
                var state = cashDrawerState.Value;
                // Till number 0 means no till, and CurrentTill is then left unchanged.
                if (state.TillNumber != 0)
                {
                    state.CurrentTill = Tills.GetByNumber(state.TillNumber);
                }
            }

            foreach (var party in Parties.Values)
            {
                party.Orders.Clear();
                foreach (var orderId in party.OrderIds)
                {
                    var order = Orders.GetById(orderId);
                    party.Orders.Add(order);
                }
            }
        }
    }

    /// <summary>
    ///     Calculates the auto numbers of the order.
    /// </summary>
    public void CalculateAutoNumbers(Order order)
    {
        _orderSettingsHelper.CalculateAutoNumbers(order, CurrentStateVersion, Options, ItemGroups);
    }

    /// <summary>
    ///     Recalculates a future order.
    /// </summary>
    /// <param name="order">Order.</param>
    /// <param name="time">Time of calculation; the current UTC time when not given.</param>
    /// <param name="party">Party of the order.</param>
    public void RecalculateFutureOrder(Order order, DateTime? time = null, Party party = null)
    {
        if (!time.HasValue)
        {
            // The default time is the current UTC time, taken before the lock.
            time = DateTime.UtcNow;
        }

        lock (LockObject)
        {
            var calculator = new OrderCalculator(
                order, true, this, this, CurrentStateVersion, time.Value, null, party);
            calculator.Execute();
        }
    }

    /// <summary>
    ///     Recalculates the guest counts of the party according to the configured method.
    /// </summary>
    /// <param name="party">Party.</param>
    public void RecalculateGuestCounts(Party party)
    {
        switch (Options.Accounting.GuestCount.GuestCountMethod)
        {
            case GuestCountMethod.ByItemGroup:
            {
                // Each allocation adds factor times matching live items: a factor of 0.5 with 3
                // matching items adds 1.5 covers. The party size is the sum over its orders.
                party.Size = decimal.Zero;
                foreach (var order in party.Orders.Values)
                {
                    var coverCount = 0.0m;
                    foreach (var allocation in Options.Accounting.GuestCount.ItemGroupAllocations)
                    {
                        var itemGroup = ItemGroups.GetById(allocation.ItemGroupId);
                        if (itemGroup == null)
                        {
                            continue;
                        }

                        var matchingItemCount = order.Entries.Items.Count(
                            i => !i.Cleared && !i.Deleted && !i.Voided && itemGroup.ItemIds.Contains(i.ItemId));
                        coverCount += allocation.Factor * matchingItemCount;
                    }

                    order.CoverCount = coverCount;
                    party.Size += coverCount;
                }

                return;
            }

            case GuestCountMethod.BySeatCount:
            {
                var persons = new List<int>();
                foreach (var order in party.Orders.Values)
                {
                    order.CoverCount = decimal.Zero;
                    // Each seated item adds one cover to its order, while the party size counts
                    // distinct seats across all orders. Seats 1, 1 and 2 give the order 3 covers
                    // and the party size 2. Items with seat 0 count for neither.
                    foreach (var item in order.Entries.Items)
                    {
                        if (!item.Cleared && !item.Deleted && !item.Voided && item.Person > 0)
                        {
                            persons.Add((int)item.Person);
                            order.CoverCount++;
                        }
                    }
                }

                party.Size = persons.Distinct().Count();
                return;
            }

            // For these methods the stored party size is kept, and only the open orders' cover
            // counts change.
            case GuestCountMethod.PromptOnCreateParty:
            case GuestCountMethod.PromptOnCloseParty:
                break;

            // Any other method leaves the counts untouched.
            default:
                return;
        }

        // Closed orders keep their covers, and their total is taken off the party size first.
        var remainingGuests = party.Size;
        foreach (var closedOrder in party.Orders.Values.Where(i => i.Closed))
        {
            remainingGuests -= closedOrder.CoverCount;
        }

        foreach (var openOrder in party.Orders.Values.Where(i => !i.Closed))
        {
            openOrder.CoverCount = decimal.Zero;
        }

        // The loop runs once per whole or partial remaining guest, so 2.5 remaining adds 3 to each
        // open order. A remainder of 0 or less leaves them at 0.
        for (var guest = 0; guest < remainingGuests; guest++)
        {
            foreach (var openOrder in party.Orders.Values.Where(i => !i.Closed))
            {
                openOrder.CoverCount++;
            }
        }
    }

    /// <summary>
    ///     Stamps the event with the current context and reports it to the host.
    /// </summary>
    /// <param name="eventData">Event information.</param>
    /// <param name="status">Journal entry status.</param>
    public void ReportEvent(EventBase eventData, JournalEntryStatus status = JournalEntryStatus.Processed)
    {
        // A terminal id already set on the event is kept. Only 0 is replaced by the current
        // terminal.
        if (eventData.TerminalId == 0)
        {
            eventData.TerminalId = CurrentTerminalId;
        }

        eventData.BusinessDate = BusinessDate;
        eventData.LocationId = LocationId;
        // This reads Host.SourceId, so Host must be set before any event is reported.
        eventData.Source = SourceId;
        // The event version is this fixed value, independent of the CurrentStateVersion the host
        // sets.
        eventData.Version = 50.0160m;
        // Only journaled events take a sequence number.
        if (eventData.IsJournaled)
        {
            eventData.Sequence = GetSourceNextSequence(eventData.Source);
        }

        // For released items the employee comes from the event itself. Login and
        // changeset-published events keep whatever employee they carry. Every other event gets the
        // current employee.
        if (eventData.Type == Event.ItemsReleased)
        {
            eventData.EmployeeId = ((ReleaseItemsEvent)eventData).InvokedByEmployeeId;
        }
        else if (!new List<Event> {Event.LoggedIn, Event.ChangesetPublished}.Contains(eventData.Type))
        {
            // From 41.0030, a payment with an online tender keeps the employee id already on the
            // event.
            var keepEmployee = CurrentStateVersion >= 41.0030m
                               && eventData is ApplyPaymentEvent applyPaymentEvent
                               && Tenders.GetById(applyPaymentEvent.TenderId).Type == TenderType.External;
            if (!keepEmployee)
            {
                eventData.EmployeeId = CurrentEmployeeId;
            }

            // The full name is stamped only from 41.0060 up to but not including 43.0050, and only
            // for a positive current employee id.
            if (CurrentStateVersion >= 41.0060m && CurrentStateVersion < 43.0050m && CurrentEmployeeId > 0)
            {
                eventData.EmployeeFullName = GetEmployee(CurrentEmployeeId).FullName;
            }
        }

        Host.ReportEvent(this, this, eventData, false, status);
    }

    /// <summary>
    ///     Separates the promotion items into qualifying and eligible items.
    /// </summary>
    public bool SeparateItems(
        List<PromotionItem> items, Promotion promotion, out IdList qualifiedOrderItemIds, out IdList eligibleOrderItemIds)
    {
        return _orderSettingsHelper.SeparateItems(
            items, promotion, out qualifiedOrderItemIds, out eligibleOrderItemIds, CurrentStateVersion, ItemGroups);
    }

    /// <summary>
    ///     Determines whether the till has an open order.
    /// </summary>
    /// <param name="tillNumber">Till number.</param>
    public bool TillHasOpenOrder(int tillNumber)
    {
        // The predicate excludes the orders of every other till, leaving only this till's.
        return HasOpenOrder(i => i.TillNumber != tillNumber, OpenOrderOptions.IncludeFuture);
    }

    /// <summary>
    ///     Verifies that the cash drawer may be assigned; throws when it may not.
    /// </summary>
    public bool VerifyDrawerAssignmentValid(int cashDrawerId, bool isPublic, int employeeId, int terminalId)
    {
        // Returns true or throws. Drawer 0 skips the drawer checks. A drawer that already holds a
        // till always throws, and the exception type tells which case applies.
        if (cashDrawerId != 0)
        {
            if (GetCashDrawer(cashDrawerId).IsDeleted)
            {
                throw new DeletedCashDrawerException();
            }

            var cashDrawerState = GetCashDrawerState(cashDrawerId);
            if (cashDrawerState.CurrentTill != null)
            {
                var currentTill = cashDrawerState.CurrentTill;
                if (currentTill.IsPublic)
                {
                    throw new CashDrawerAlreadyPublicException();
                }

                if (currentTill.OwnerEmployeeId == employeeId)
                {
                    throw new EmployeeAlreadyAssignedCashDrawerException();
                }

                var owner = Employees.GetById(currentTill.OwnerEmployeeId);
                if (owner == null)
                {
                    throw new CashDrawerAssignedInvalidEmployeeException();
                }

                throw new CashDrawerAlreadyAssignedException(owner.Id);
            }
        }

        // For a private assignment, an employee who already holds a till throws. From 32.19, the
        // exception is a till with no drawer on a shift that is not self-banking. Terminated
        // employees are checked last.
        if (!isPublic)
        {
            var employee = GetEmployee(employeeId);
            var employeeState = GetEmployeeState(employeeId);
            // From 40.0030 the employee's till is looked up for this terminal. Earlier versions
            // take the first assigned till.
            var tillNumber = CurrentStateVersion >= 40.0030m
                ? TillHelper.GetEmployeeTillNumberOnTerminal(employeeId, terminalId, this, this)
                : employeeState.TillNumbers.FirstOrDefault();

            if (tillNumber != 0)
            {
                var till = Tills.GetByNumber(tillNumber);
                if (!till.IsAssignedToCashDrawer)
                {
                    if (CurrentStateVersion < 32.19m || employeeState.Shifts.CurrentShift.SelfBanking)
                    {
                        throw new NotSupportedException();
                    }
                }
                else
                {
                    if (till.CashDrawerId == cashDrawerId)
                    {
                        throw new EmployeeAlreadyAssignedCashDrawerException();
                    }

                    throw new EmployeeAlreadyAssignedDifferentCashDrawerException(till.CashDrawerId);
                }
            }

            if (employee.Terminated)
            {
                throw new EmployeeTerminatedException();
            }
        }

        return true;
    }

    /// <summary>
    ///     Raises the <see cref="PropertyChanged" /> event.
    /// </summary>
    /// <param name="name">Property name.</param>
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <inheritdoc />
    protected override void Read(IReader reader)
    {
        // Fields are read in the order Write emits them: base settings first, then the business
        // date and the keyed state maps, and last the order, party, phone line, till and wait list
        // objects.
        base.Read(reader);
        // This sets the field, not the property, so loading raises no PropertyChanged.
        _businessDate = reader.ReadDateTime();

        var cashDrawerStateCount = reader.ReadInt32();
        _cashDrawerState = new Dictionary<int, CashDrawerState>(cashDrawerStateCount);
        for (var index = 0; index < cashDrawerStateCount; index++)
        {
            var cashDrawerId = reader.ReadInt32();
            var cashDrawerState = reader.ReadObject<CashDrawerState>();
            // Dictionary.Add throws ArgumentException on a repeated key, so a stream holding the
            // same cash drawer id twice fails to load. The other keyed maps below behave the same
            // way.
            _cashDrawerState.Add(cashDrawerId, cashDrawerState);
        }

        var checkoutCount = reader.ReadInt32();
        _checkouts = new List<Checkout>(checkoutCount);
        for (var index = 0; index < checkoutCount; index++)
        {
            _checkouts.Add(reader.ReadObject<Checkout>());
        }

        var employeeStateCount = reader.ReadInt32();
        _employeeState = new Dictionary<int, EmployeeState>(employeeStateCount);
        for (var index = 0; index < employeeStateCount; index++)
        {
            var employeeId = reader.ReadInt32();
            var employeeState = reader.ReadObject<EmployeeState>();
            _employeeState.Add(employeeId, employeeState);
        }

        FutureOrderLeadTimeOverride = reader.ReadInt32Null();

        var itemStateCount = reader.ReadInt32();
        _itemState = new Dictionary<int, ItemState>(itemStateCount);
        for (var index = 0; index < itemStateCount; index++)
        {
            var itemId = reader.ReadInt32();
            var itemState = reader.ReadObject<ItemState>();
            _itemState.Add(itemId, itemState);
        }

        var kitchenQueueStateCount = reader.ReadInt32();
        _kitchenQueueState = new Dictionary<int, KitchenQueueState>(kitchenQueueStateCount);
        for (var index = 0; index < kitchenQueueStateCount; index++)
        {
            // No key precedes each kitchen queue state in the stream. The dictionary key comes
            // from the state's own Id, and Initialize binds the state to this data set before it
            // is stored.
            var kitchenQueueState = reader.ReadObject<KitchenQueueState>();
            kitchenQueueState.Initialize(this, this);
            _kitchenQueueState.Add(kitchenQueueState.Id, kitchenQueueState);
        }

        var laneStateCount = reader.ReadInt32();
        _laneState = new Dictionary<int, LaneState>(laneStateCount);
        for (var index = 0; index < laneStateCount; index++)
        {
            var laneId = reader.ReadInt32();
            var laneState = reader.ReadObject<LaneState>();
            _laneState.Add(laneId, laneState);
        }

        var merchantAccountStateCount = reader.ReadInt32();
        MerchantAccountState = new Dictionary<MerchantAccountType, MerchantAccountState>(merchantAccountStateCount);
        for (var index = 0; index < merchantAccountStateCount; index++)
        {
            // This mirrors the single-byte key written by Write.
            var merchantAccountType = (MerchantAccountType)reader.ReadByte();
            var merchantAccountState = reader.ReadObject<MerchantAccountState>();
            MerchantAccountState.Add(merchantAccountType, merchantAccountState);
        }

        // The split item counter round-trips as Int16, matching the short field.
        _nextSplitItemId = reader.ReadInt16();

        var pettyAccountStateCount = reader.ReadInt32();
        _pettyAccountState = new Dictionary<int, PettyAccountState>(pettyAccountStateCount);
        for (var index = 0; index < pettyAccountStateCount; index++)
        {
            var pettyAccountId = reader.ReadInt32();
            var pettyAccountState = reader.ReadObject<PettyAccountState>();
            _pettyAccountState.Add(pettyAccountId, pettyAccountState);
        }

        var printerStateCount = reader.ReadInt32();
        _printerState = new Dictionary<int, PrinterState>(printerStateCount);
        for (var index = 0; index < printerStateCount; index++)
        {
            var printerId = reader.ReadInt32();
            var printerState = reader.ReadObject<PrinterState>();
            _printerState.Add(printerId, printerState);
        }

        var scheduledEventStateCount = reader.ReadInt32();
        _scheduledEventState = new Dictionary<int, ScheduledEventState>(scheduledEventStateCount);
        for (var index = 0; index < scheduledEventStateCount; index++)
        {
            var scheduledEventId = reader.ReadInt32();
            var scheduledEventState = reader.ReadObject<ScheduledEventState>();
            _scheduledEventState.Add(scheduledEventId, scheduledEventState);
        }

        var sourceSequenceCount = reader.ReadInt32();
        SourceSequences = new Dictionary<int, int>(sourceSequenceCount);
        for (var index = 0; index < sourceSequenceCount; index++)
        {
            var source = reader.ReadInt32();
            var sequence = reader.ReadInt32();
            SourceSequences.Add(source, sequence);
        }

        var stationStateCount = reader.ReadInt32();
        _stationState = new Dictionary<int, StationState>(stationStateCount);
        for (var index = 0; index < stationStateCount; index++)
        {
            var stationId = reader.ReadInt32();
            var stationState = reader.ReadObject<StationState>();
            _stationState.Add(stationId, stationState);
        }

        var tableStateCount = reader.ReadInt32();
        _tableState = new Dictionary<int, TableState>(tableStateCount);
        for (var index = 0; index < tableStateCount; index++)
        {
            var tableId = reader.ReadInt32();
            var tableState = reader.ReadObject<TableState>();
            _tableState.Add(tableId, tableState);
        }

        var tenderStateCount = reader.ReadInt32();
        _tenderState = new Dictionary<int, TenderState>(tenderStateCount);
        for (var index = 0; index < tenderStateCount; index++)
        {
            var tenderId = reader.ReadInt32();
            var tenderState = reader.ReadObject<TenderState>();
            _tenderState.Add(tenderId, tenderState);
        }

        var terminalStateCount = reader.ReadInt32();
        _terminalState = new ConcurrentDictionary<int, TerminalState>();
        for (var index = 0; index < terminalStateCount; index++)
        {
            var terminalId = reader.ReadInt32();
            TerminalState terminalState;
            // One byte before each terminal state selects its concrete type: 0 for a kitchen
            // terminal, 1 for a register. Any other value aborts the load.
            var derivedType = reader.ReadByte();
            if (derivedType == 0)
            {
                terminalState = reader.ReadObject<KitchenTerminalState>();
            }
            else if (derivedType == 1)
            {
                terminalState = reader.ReadObject<RegisterTerminalState>();
            }
            else
            {
                throw new InvalidDerivedTypeException();
            }

            // GetOrAdd keeps the first state if the stream repeats a terminal id, unlike the Add
            // calls above, which throw.
            _terminalState.GetOrAdd(terminalId, terminalState);
        }

        OnlineOrderingEnabled = reader.ReadBoolean();
        // Orders, Parties, PhoneLines, Tills and WaitList are replaced wholesale here.
        // Party-to-order, lane-to-party and drawer-to-till links are rebuilt from their stored ids
        // by ProcessAssociations, not by Read.
        Orders = reader.ReadObject<Orders>();
        Parties = reader.ReadObject<Parties>();
        PhoneLines = reader.ReadObject<PhoneLines>();
        Tills = reader.ReadObject<Tills>();
        WaitList = reader.ReadObject<WaitList>();
    }

    /// <inheritdoc />
    protected override void Write(IWriter writer)
    {
        // The write order below is the binary layout. Read consumes exactly the same sequence, so
        // adding, removing or reordering a field here must be mirrored there, or every later field
        // is read misaligned.
        base.Write(writer);
        writer.WriteDateTime(_businessDate);

        writer.WriteInt32(_cashDrawerState.Count);
        foreach (var cashDrawerState in _cashDrawerState)
        {
            writer.WriteInt32(cashDrawerState.Key);
            writer.WriteObject(cashDrawerState.Value);
        }

        writer.WriteInt32(_checkouts.Count);
        foreach (var checkout in _checkouts)
        {
            writer.WriteObject(checkout);
        }

        writer.WriteInt32(_employeeState.Count);
        foreach (var employeeState in _employeeState)
        {
            writer.WriteInt32(employeeState.Key);
            writer.WriteObject(employeeState.Value);
        }

        // Written as a nullable, so a null override survives the round trip and
        // FutureOrderLeadTime keeps falling back to the configured minimum lead minutes.
        writer.WriteInt32Null(FutureOrderLeadTimeOverride);

        writer.WriteInt32(_itemState.Count);
        foreach (var itemState in _itemState)
        {
            writer.WriteInt32(itemState.Key);
            writer.WriteObject(itemState.Value);
        }

        writer.WriteInt32(_kitchenQueueState.Count);
        foreach (var kitchenQueueState in _kitchenQueueState)
        {
            writer.WriteObject(kitchenQueueState.Value);
        }

        writer.WriteInt32(_laneState.Count);
        foreach (var laneState in _laneState)
        {
            writer.WriteInt32(laneState.Key);
            writer.WriteObject(laneState.Value);
        }

        writer.WriteInt32(MerchantAccountState.Count);
        foreach (var merchantAccountState in MerchantAccountState)
        {
            // The merchant account type is written as a single byte, so its values must fit 0 to
            // 255 to round-trip.
            writer.WriteByte((byte)merchantAccountState.Key);
            writer.WriteObject(merchantAccountState.Value);
        }

        writer.WriteInt16(_nextSplitItemId);

        writer.WriteInt32(_pettyAccountState.Count);
        foreach (var pettyAccountState in _pettyAccountState)
        {
            writer.WriteInt32(pettyAccountState.Key);
            writer.WriteObject(pettyAccountState.Value);
        }

        writer.WriteInt32(_printerState.Count);
        foreach (var printerState in _printerState)
        {
            writer.WriteInt32(printerState.Key);
            writer.WriteObject(printerState.Value);
        }

        writer.WriteInt32(_scheduledEventState.Count);
        foreach (var scheduledEventState in _scheduledEventState)
        {
            writer.WriteInt32(scheduledEventState.Key);
            writer.WriteObject(scheduledEventState.Value);
        }

        writer.WriteInt32(SourceSequences.Count);
        foreach (var sourceSequence in SourceSequences)
        {
            writer.WriteInt32(sourceSequence.Key);
            writer.WriteInt32(sourceSequence.Value);
        }

        writer.WriteInt32(_stationState.Count);
        foreach (var stationState in _stationState)
        {
            writer.WriteInt32(stationState.Key);
            writer.WriteObject(stationState.Value);
        }

        writer.WriteInt32(_tableState.Count);
        foreach (var tableState in _tableState)
        {
            writer.WriteInt32(tableState.Key);
            writer.WriteObject(tableState.Value);
        }

        writer.WriteInt32(_tenderState.Count);
        foreach (var tenderState in _tenderState)
        {
            writer.WriteInt32(tenderState.Key);
            writer.WriteObject(tenderState.Value);
        }

        writer.WriteInt32(_terminalState.Count);
        foreach (var terminalState in _terminalState)
        {
            writer.WriteInt32(terminalState.Key);
            // The kitchen test comes first. A terminal state that is neither kitchen nor register
            // has no type byte, so writing one throws InvalidDerivedTypeException.
            if (terminalState.Value is KitchenTerminalState)
            {
                writer.WriteByte(0);
            }
            else if (terminalState.Value is RegisterTerminalState)
            {
                writer.WriteByte(1);
            }
            else
            {
                throw new InvalidDerivedTypeException();
            }

            writer.WriteObject(terminalState.Value);
        }

        writer.WriteBoolean(OnlineOrderingEnabled);
        writer.WriteObject(Orders);
        writer.WriteObject(Parties);
        writer.WriteObject(PhoneLines);
        writer.WriteObject(Tills);
        writer.WriteObject(WaitList);
    }

    /// <summary>
    ///     Kept for compatibility; the order confirmation display state is built on demand.
    /// </summary>
    public void CreateOrderConfirmationDisplayState()
    {
    }

    /// <summary>
    ///     Creates a new terminal state object whose type is based on the specified terminal.
    /// </summary>
    /// <param name="terminal">Terminal.</param>
    /// <returns>TerminalState.</returns>
    private TerminalState CreateTerminalState(Clients.Terminal terminal)
    {
        switch (terminal.TerminalType)
        {
            case TerminalType.Kitchen:
            {
                var kitchenTerminal = (KitchenTerminal)terminal;

                // From 38.1020 up to 39.0000, and from 39.0400, a kitchen terminal's primary
                // kitchen view must exist or InvalidKitchenViewException is thrown. The secondary
                // view is optional, and a missing id is looked up as 0.
                if (CurrentStateVersion >= 38.1020m && CurrentStateVersion < 39.0000m
                    || CurrentStateVersion >= 39.0400m)
                {
                    var primaryKitchenView =
                        KitchenViews.GetById(kitchenTerminal.PrimaryKitchenViewId)
                        ?? throw new InvalidKitchenViewException(
                            kitchenTerminal.PrimaryKitchenViewId);
                    var secondaryKitchenView =
                        KitchenViews.GetById(kitchenTerminal.SecondaryKitchenViewId ?? 0);
                    return new KitchenTerminalState(
                        kitchenTerminal, primaryKitchenView, secondaryKitchenView);
                }

                // Older versions build the kitchen state from the terminal alone.
                return new KitchenTerminalState(kitchenTerminal);
            }

            case TerminalType.Register:
            {
                return new RegisterTerminalState();
            }

            default:
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    ///     Fills the order confirmation display state from the settings.
    /// </summary>
    private void InitializeOrderConfirmationDisplayState()
    {
        _orderConfirmationDisplayState.OrderConfirmationDisplays.Clear();
        foreach (var orderConfirmationDisplaySetting in GetOrderConfirmationDisplaySettings())
        {
            var orderConfirmationDisplay = new OrderConfirmationDisplay(orderConfirmationDisplaySetting, this);
            _orderConfirmationDisplayState.OrderConfirmationDisplays.Add(orderConfirmationDisplay);
        }
    }

    /// <summary>
    ///     Brings the order confirmation display state in line with the settings, keeping existing displays.
    /// </summary>
    private void UpdateOrderConfirmationDisplayState()
    {
        if (AreOcdsCurrentWithState())
        {
            return;
        }

        var orderConfirmationDisplaySettings = GetOrderConfirmationDisplaySettings();
        // Displays still configured keep their object and are updated in place. New ones are
        // created, and dropped ones are discarded. The resulting order follows the settings.
        var orderConfirmationDisplays = new OrderConfirmationDisplays(orderConfirmationDisplaySettings.Count);
        foreach (var orderConfirmationDisplaySetting in orderConfirmationDisplaySettings)
        {
            var existingDisplay = _orderConfirmationDisplayState.OrderConfirmationDisplays
                .FirstOrDefault(ocd => ocd.Id == orderConfirmationDisplaySetting.Id);
            if (existingDisplay != null)
            {
                UpdateOrderConfirmationDisplay(orderConfirmationDisplaySetting, ref existingDisplay);
                orderConfirmationDisplays.Add(existingDisplay);
            }
            else
            {
                orderConfirmationDisplays.Add(new OrderConfirmationDisplay(orderConfirmationDisplaySetting, this));
            }
        }

        _orderConfirmationDisplayState.OrderConfirmationDisplays = orderConfirmationDisplays;
    }

    /// <summary>
    ///     Determines whether the order confirmation displays in state match the settings.
    /// </summary>
    private bool AreOcdsCurrentWithState()
    {
        var orderConfirmationDisplaySettings = GetOrderConfirmationDisplaySettings();
        var currentOcds = _orderConfirmationDisplayState.OrderConfirmationDisplays;
        // The state is current only if the same ids exist with the same terminal sets both ways,
        // and names and default terminals match.
        if (orderConfirmationDisplaySettings.Count != currentOcds.Count)
        {
            return false;
        }

        if (!orderConfirmationDisplaySettings.TrueForAll(ocdSetting => currentOcds.Any(
                ocd => ocd.Id == ocdSetting.Id
                       && !ocd.EligibleTerminalIds.Except(ocdSetting.EligibleTerminalIds.Select(term => term.Id)).Any()
                       && !ocdSetting.EligibleTerminalIds.Select(term => term.Id).Except(ocd.EligibleTerminalIds).Any())))
        {
            return false;
        }

        foreach (var currentOcd in currentOcds)
        {
            var ocdSetting = orderConfirmationDisplaySettings.Find(ocd => ocd.Id == currentOcd.Id);
            if (ocdSetting == null)
            {
                return false;
            }

            if (!Equals(currentOcd.Name, ocdSetting.Name))
            {
                return false;
            }

            if (currentOcd.DefaultTerminalId != ocdSetting.DefaultTerminalId)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///     Updates an order confirmation display from its settings.
    /// </summary>
    /// <param name="ocdOptions">Order confirmation display settings.</param>
    /// <param name="ocd">Order confirmation display to update.</param>
    private void UpdateOrderConfirmationDisplay(OrderConfirmationDisplayOptions ocdOptions, ref IOrderConfirmationDisplay ocd)
    {
        ocd.Name = ocdOptions.Name;
        ocd.DefaultTerminalId = ocdOptions.DefaultTerminalId;

        var eligibleTerminalIds = new List<int>();
        // With LimitRegisters, only the listed terminals are eligible. Otherwise every register
        // terminal in settings is.
        if (ocdOptions.LimitRegisters)
        {
            eligibleTerminalIds.AddRange(ocdOptions.EligibleTerminalIds.Select(term => term.TerminalId));
        }
        else
        {
            eligibleTerminalIds.AddRange(Terminals.Values
                .Where(t => t.TerminalType == TerminalType.Register)
                .Select(t => t.Id));
        }

        if (ocd.EligibleTerminalIds.Except(eligibleTerminalIds).Any())
        {
            // Terminals no longer eligible are also removed from ClaimableTerminalIds.
            var remainingTerminalIds = new List<int>(ocd.EligibleTerminalIds);
            foreach (var terminalId in ocd.EligibleTerminalIds)
            {
                if (!eligibleTerminalIds.Contains(terminalId))
                {
                    remainingTerminalIds.Remove(terminalId);
                    ocd.ClaimableTerminalIds.Remove(terminalId);
                }
            }

            ocd.EligibleTerminalIds = remainingTerminalIds;
        }

        if (eligibleTerminalIds.Except(ocd.EligibleTerminalIds).Any())
        {
            foreach (var terminalId in eligibleTerminalIds)
            {
                if (!ocd.EligibleTerminalIds.Contains(terminalId))
                {
                    ocd.EligibleTerminalIds.Add(terminalId);
                }
            }
        }
    }

    /// <summary>
    ///     Determines whether the order confirmation display state has been initialized.
    /// </summary>
    private bool IsOrderConfirmationDisplayStateInitialized()
    {
        var orderConfirmationDisplaySettings = GetOrderConfirmationDisplaySettings();
        // With no configured displays, an empty state counts as initialized. With displays
        // configured, the state counts as initialized once it holds at least one display.
        if (orderConfirmationDisplaySettings == null || orderConfirmationDisplaySettings.Count == 0)
        {
            return _orderConfirmationDisplayState?.OrderConfirmationDisplays == null
                   || _orderConfirmationDisplayState.OrderConfirmationDisplays.Count == 0;
        }

        return _orderConfirmationDisplayState.OrderConfirmationDisplays.Count != 0;
    }

    private IEnumerable<int> GetAllKitchenQueueIds(
        VideoGroup videoGroup,
        IEnumerable<int> itemIds,
        int destinationId,
        bool includeReroutes,
        bool includeBumpToAnotherVideoGroup)
    {
        var kitchenQueueIds = new List<int>();
        VideoGroupRoutingOverride overrideConfiguration = null;

        //If the override collection is empty than we will skip getting all overrides.
        if (videoGroup.Overrides.Count > 0)
        {
            // Every override is tested, and a later match replaces an earlier one, so the last
            // matching override in the collection decides the queues. Without a match, the video
            // group's own queues apply.
            foreach (VideoGroupRoutingOverride routingOverride in videoGroup.Overrides)
            {
                if (GetItemRoutingOverride(routingOverride, itemIds, destinationId)
                    is not null)
                {
                    overrideConfiguration = GetItemRoutingOverride(
                        routingOverride, itemIds, destinationId);
                }
            }
        }

        var retQueueIds = overrideConfiguration is null
            ? videoGroup.KitchenQueueIds.ToList()
            : overrideConfiguration.KitchenQueueIds.ToList();

        if (includeBumpToAnotherVideoGroup)
        {
            // Queues of any video group the chosen queues bump to are added, then duplicates are
            // removed.
            retQueueIds.AddRange(GetBumpToVideoGroupQueueIds(retQueueIds));
            retQueueIds = new IdList(retQueueIds.Distinct());
        }

        if (includeReroutes)
        {
            // With reroutes, each queue is replaced by its reroute target when one is set.
            kitchenQueueIds.AddRange(GetRerouteQueueIds(retQueueIds));
        }
        else
        {
            kitchenQueueIds.AddRange(retQueueIds);
        }

        // Filter out inactive kitchen queues
        if (CurrentStateVersion >= 49.0001m)
        {
            // From 49.0001, queues not reported active are dropped after rerouting. A queue
            // rerouted to an inactive queue therefore disappears from the result.
            var activeQueueIds = ActiveKitchenFilter.GetActiveKitchenQueueIds(this, this);
            kitchenQueueIds.RemoveAll(id => !activeQueueIds.Contains(id));
        }

        return kitchenQueueIds;
    }

    /// <summary>
    ///     Gets the kitchen order list sorted by the time sent.
    /// </summary>
    /// <param name="queue">Kitchen queue</param>
    /// <returns>
    ///     Kitchen order list object containing kitchen orders ordered by the time sent to the kitchen command queue
    ///     object.
    /// </returns>
    private KitchenOrderList GetAllOrdersBySentTime(KitchenQueue queue)
    {
        var sentTimeEntryComparer = new KitchenOrderSentTimeComparer();
        var kitchenOrderList = new KitchenOrderList();
        var allKitchenOrders =
            GetKitchenQueueState(queue.Id).KitchenOrders.Values.AsEnumerable();

        // Ordering depends on the state version. From 35.0020, and from 34.11 up to but not
        // including 35.0010, orders sort by sent time with optional grouping. From 34.09 up to
        // 34.11 they sort by sent time, first sends first. In the remaining ranges the comparer
        // sorts after filtering.
        if (CurrentStateVersion >= 35.0020m
            || (CurrentStateVersion >= 34.11m && CurrentStateVersion < 35.0010m))
        {
            allKitchenOrders = allKitchenOrders.OrderBy(i => i.SentTime);
            if (queue.PrioritizeSubsequentItems == PrioritizeSubsequentItems.Adjacent)
            {
                var added = new HashSet<long>();
                var sortedKitchenOrders = new List<KitchenOrder>();
                foreach (var order in allKitchenOrders)
                {
                    // With PrioritizeSubsequentItems on, a later send of an order already listed
                    // goes directly after that order's last entry, so its sends stay together.
                    // Example: A first send 10:00, B 10:01, A second send 10:05 gives A, A, B.
                    if (added.Contains(order.OrderId))
                    {
                        var lastOrder = sortedKitchenOrders.LastOrDefault(i => i.OrderId == order.OrderId);
                        var index = lastOrder != null
                            ? sortedKitchenOrders.LastIndexOf(lastOrder)
                            : sortedKitchenOrders.Count - 1;
                        sortedKitchenOrders.Insert(index + 1, order);
                    }
                    else
                    {
                        added.Add(order.OrderId);
                        sortedKitchenOrders.Add(order);
                    }
                }

                allKitchenOrders = sortedKitchenOrders;
            }
        }
        else if (CurrentStateVersion >= 34.09m
                 && CurrentStateVersion < 34.11m)
        {
            // false sorts before true, so a first send precedes a subsequent send with the same
            // sent time.
            allKitchenOrders = allKitchenOrders.OrderBy(i => i.SentTime)
                .ThenBy(i => i.IsSubsequentSend);
        }

        // Kitchen orders without items are dropped in every version.
        foreach (var entry in allKitchenOrders.Where(i => i.Items.Count > 0))
        {
            kitchenOrderList.Add(entry);
        }

        if (CurrentStateVersion >= 35.0010m
            && CurrentStateVersion < 35.0020m
            || CurrentStateVersion < 34.09m)
        {
            kitchenOrderList.Sort(sentTimeEntryComparer);
        }

        return kitchenOrderList;
    }

    /// <summary>
    ///     Gets the list of bump queue ids for a given kitchen queues Id
    /// </summary>
    /// <param name="workingQueueIds"></param>
    /// <returns></returns>
    private HashSet<int> GetBumpToVideoGroupQueueIds(List<int> workingQueueIds)
    {
        var queueIds = new HashSet<int>();

        foreach (var queueId in workingQueueIds)
        {
            var workingQueue = KitchenQueues.GetById(queueId);

            var bumpQueueVideoId = workingQueue?.BumpToVideoGroupId ?? 0;

            // A BumpToVideoGroupId of 0 or less, an unknown queue, or an unknown video group adds
            // nothing.
            if (bumpQueueVideoId <= 0)
            {
                continue;
            }

            var bumpToVideoGroup = VideoGroups.GetById(bumpQueueVideoId);
            if (bumpToVideoGroup != null)
            {
                queueIds.AddRange(bumpToVideoGroup.KitchenQueueIds);
            }
        }

        return queueIds;
    }

    /// <summary>
    ///     Gets the cash drawer.
    /// </summary>
    /// <param name="cashDrawerId">Cash drawer identifier.</param>
    /// <returns>Cash drawer.</returns>
    private CashDrawer GetCashDrawer(int cashDrawerId)
    {
        var cashDrawer = CashDrawers.GetById(cashDrawerId);
        if (cashDrawer == null)
        {
            throw new InvalidCashDrawerException();
        }

        return cashDrawer;
    }

    /// <summary>
    ///     Gets the Item routing override
    /// </summary>
    /// <param name="tempItemRoutingOverride">The configuration to verify against the item and destination</param>
    /// <param name="itemIds">The unique identifiers for the itemKey a sent order.</param>
    /// <param name="destinationId">The ID of the destination that has orders to be routed to configured kitchen queues.</param>
    /// <returns>
    ///     Returns the override if it matches; otherwise, null.
    /// </returns>
    private VideoGroupRoutingOverride GetItemRoutingOverride(
        VideoGroupRoutingOverride tempItemRoutingOverride,
        IEnumerable<int> itemIds,
        int destinationId)
    {
        VideoGroupRoutingOverride overrideConfiguration = null;

        // A destination override matches on an equal destination id. An item override matches when
        // any of its items is in itemIds. An item-group override matches when its group exists and
        // shares an item. Other override kinds never match.
        if (tempItemRoutingOverride is VideoGroupDestinationOverride
            {
                DestinationId: var overrideDestinationId
            })
        {
            if (overrideDestinationId == destinationId)
            {
                overrideConfiguration = tempItemRoutingOverride;
            }
        }
        else if (tempItemRoutingOverride is VideoGroupItemOverride itemOverride)
        {
            if (itemOverride.ItemIds.Any(i => itemIds.Contains(i)))
            {
                overrideConfiguration = tempItemRoutingOverride;
            }
        }
        else if (tempItemRoutingOverride is VideoGroupItemGroupOverride
                 {
                     ItemGroupId: var itemGroupId
                 })
        {
            var itemGroup = ItemGroups.GetById(itemGroupId);
            if (itemGroup is not null && itemGroup.ItemIds.Any(i => itemIds.Contains(i)))
            {
                overrideConfiguration = tempItemRoutingOverride;
            }
        }

        return overrideConfiguration;
    }

    /// <summary>
    ///     Gets the order suffix.
    /// </summary>
    /// <param name="orderId">Order identifier.</param>
    /// <returns>Order suffix.</returns>
    private string GetOrderSuffix(long orderId)
    {
        var suffix = string.Empty;
        var order = Orders.GetById(orderId);
        if (order == null)
        {
            return suffix;
        }

        var party = Parties.GetById(order.PartyId);
        if (party == null)
        {
            return suffix;
        }

        // The suffix appears only when the party has more than one order. Orders without a known
        // party get none.
        if (party.Orders.Count() > 1)
        {
            var orderNumber = party.GetOrderNumber(order.Id);
            suffix += $":{orderNumber}";
        }

        return suffix;
    }

    private HashSet<int> GetRerouteQueueIds(List<int> workingQueueIds)
    {
        var queueIds = new HashSet<int>();

        foreach (var queueId in workingQueueIds)
        {
            var queueState = GetKitchenQueueState(queueId);

            if (queueState != null && queueState.RerouteQueueId != 0)
            {
                queueIds.Add(queueState.RerouteQueueId);
            }
            else
            {
                queueIds.Add(queueState.Id);
            }
        }

        return queueIds;
    }

    /// <inheritdoc />
    public IState CloneState()
    {
        return BinarySerializer.Clone(this);
    }

    /// <inheritdoc />
    public bool HasOrderWithCreditCardPayment()
    {
        return Orders.HasCreditCardPayment();
    }
}
