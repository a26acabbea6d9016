namespace Pos.InStoreClientService.Hosting
{
    using System;
    using Syrator.Foundation;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Events;
    using Pos.State.Labor;
    using Pos.State.Ordering;
    using Pos.State.Processing;
    using Pos.Synchronization;

    /// <summary>
    /// The host the store state reports its events to (DataSet.Host): each event the request
    /// processor reports is applied to the state by the state processor, in the order reported,
    /// and then handed to EventApplied (the POS service raises it to the location's terminals).
    /// The shift history is the hosting register's (PosRegister.db: ShiftRepository), kept there
    /// at each end of day; its labor schedules and journal are read from there too, and what the
    /// data center keeps is asked of the in-store frontend service; the fingerprints are its
    /// fingerprint service's. The store database behind the other lookups (customers, party
    /// history, SMS) is not held here; those calls are refused, as the shifts are while no repository is given. The
    /// future-dated orders are the POS host's (PosHost).
    /// </summary>
    public class PosHostDataSet : IHostDataSet
    {
        private readonly StateProcessor _stateProcessor;

        public PosHostDataSet(int sourceId, StateProcessor stateProcessor)
        {
            SourceId = sourceId;
            _stateProcessor = stateProcessor ?? throw new ArgumentNullException(nameof(stateProcessor));
        }

        public int SourceId { get; }

        /// <summary>
        /// The stores of the hosting register's PosRegister.db, and its link to the data center.
        /// </summary>
        public Pos.Register.Interfaces.DataAccess.IShiftRepository ShiftRepository { get; set; }

        public Pos.Register.Interfaces.DataAccess.ILaborScheduleRepository LaborScheduleRepository { get; set; }

        public Pos.Register.Data.IJournalRepository JournalRepository { get; set; }

        public Func<InStoreFrontendService.TerminalClient.ITerminalInStoreFrontendService> FrontendService { get; set; }

        public event Action<EventBase> EventApplied;

        /// <summary>
        /// A terminal's status the POS host took into the state (PosHostService.UpdateTerminalStatus).
        /// </summary>
        public event Action<Pos.State.Terminal.TerminalStatus> TerminalStatusUpdated;

        public void ReportTerminalStatus(Pos.State.Terminal.TerminalStatus status) => TerminalStatusUpdated?.Invoke(status);

        /// <summary>
        /// The state's signature as its state processor keeps it: its business date and the
        /// sequences it took, of them those reported as unprocessed or ignored.
        /// </summary>
        public StateSignature GetSignature() => _stateProcessor.GetSignature();

        /// <summary>
        /// A business date event starts the new date's state as a start with no journal of it builds
        /// one: a new state of the location's settings, which the event gives its date, continuing
        /// shifts and reroutes (the new date's journal), and which keeps the terminals' statuses.
        /// </summary>
        public void ReportEvent(IState state, ILocationSettings settings, EventBase evt, bool fromSync, JournalEntryStatus journalEntryStatus)
        {
            if (evt is BusinessDateEvent && _stateProcessor.State is DataSet store)
            {
                var next = new DataSet();
                next.Assign((ILocationSettings)store);
                var terminals = store.GetTerminalStates();
                store.Assign(next);
                foreach (var terminal in terminals)
                {
                    store.GetTerminalState(terminal.Key).Status = terminal.Value.Status;
                }
            }

            // An event the request processor posts to the host is the host's to process.
            var result = _stateProcessor.ProcessEvent(evt, EventProcessOptions.None, journalEntryStatus == JournalEntryStatus.POSTED ? JournalEntryStatus.Processed : journalEntryStatus);
            if (result.Status != ProcessEventStatus.Success)
            {
                throw new InvalidOperationException($"Event {evt.Type} was not applied: {result.Status}");
            }

            EventApplied?.Invoke(evt);
        }

        internal static NotSupportedException NoStoreDatabase(string name)
        {
            return new NotSupportedException(name + " needs the store database, which this host does not hold.");
        }

        public Pos.Customer GetCustomer(Guid customerId) => throw NoStoreDatabase(nameof(GetCustomer));

        public Pos.Customer GetCustomerByEmail(string eMailAddress) => throw NoStoreDatabase(nameof(GetCustomerByEmail));

        public Pos.Customer LookupCustomerByAccount(string accountNumber) => throw NoStoreDatabase(nameof(LookupCustomerByAccount));

        /// <summary>
        /// The POS host, which keeps the future-dated orders (IPosHostCallback.FutureDateOrders).
        /// </summary>
        public IPosHostCallback PosHost { get; set; }

        private Pos.Register.Data.IFutureDateOrderRepository FutureDateOrders(string name) => PosHost?.FutureDateOrders ?? throw NoStoreDatabase(name);

        public void AddFutureDateOrder(Guid locationId, DateTime createdBusinessDate, Order order) =>
            FutureDateOrders(nameof(AddFutureDateOrder)).UpsertFutureDateOrder(order, createdBusinessDate, DateTime.Now);

        public Order GetFutureDateOrder(Guid locationId, long orderId) => FutureDateOrders(nameof(GetFutureDateOrder)).GetFutureDateOrder(orderId);

        public void UpdateFutureDateOrderStatus(Guid locationId, long orderId, FutureDateOrderStatus status, DateTime modifiedTime) =>
            FutureDateOrders(nameof(UpdateFutureDateOrderStatus)).UpdateFutureDateOrderStatus(orderId, status, modifiedTime);

        public void UpdateFutureDateOrder(Guid locationId, Order order, DateTime modifiedTime) =>
            FutureDateOrders(nameof(UpdateFutureDateOrder)).UpsertFutureDateOrder(order, order.FutureOrder.CreatedBusinessDate, modifiedTime);

        public bool HasEmployeeLoggedIn(Guid locationId, DateTime businessDate, int employeeId) => throw NoStoreDatabase(nameof(HasEmployeeLoggedIn));

        /// <summary>
        /// The employees' fingerprints and consent dates, kept in the hosting register's PosRegister.db.
        /// </summary>
        public Pos.Register.Service.IFingerprintService FingerprintService { get; set; }

        private Pos.Register.Service.IFingerprintService Fingerprints(string name) => FingerprintService ?? throw NoStoreDatabase(name);

        public Pos.Employee GetEmployeeByFingerprint(Guid locationId, byte[] fingerprint) => Fingerprints(nameof(GetEmployeeByFingerprint)).GetEmployeeByFingerprint(fingerprint);

        public Pos.Synchronization.Fingerprint.FingerprintData GetEmployeeFingerprintData(Guid locationId, int employeeId) =>
            Fingerprints(nameof(GetEmployeeFingerprintData)).GetFingerprint(employeeId);

        public void SaveFingerprintConsent(Guid locationId, int targetEmployeeId, DateTime consentDate) =>
            Fingerprints(nameof(SaveFingerprintConsent)).UpdateConsentDate(targetEmployeeId, consentDate, DateTime.Now);

        public SynchronizationGroups SynchronizeLocalNonStateData(SynchronizationGroups groups) => throw NoStoreDatabase(nameof(SynchronizeLocalNonStateData));

        public Shifts GetShifts(Guid locationId, int employeeId, DateRange dateRange, bool includeDeleted) =>
            (ShiftRepository ?? throw NoStoreDatabase(nameof(GetShifts))).GetShifts(dateRange, employeeId, includeDeleted);

        /// <summary>
        /// Keeps the closed day's shifts, every employee's, in the shift history.
        /// </summary>
        public void UpdateForEndOfDay(IState state, ILocationSettings locationSettings, EODCompleteEvent endOfDayCompletedEvent)
        {
            var shiftRepository = ShiftRepository ?? throw NoStoreDatabase(nameof(UpdateForEndOfDay));
            foreach (var employeeState in ((DataSet)state).GetEmployeeState().Values)
            {
                foreach (var shift in employeeState.Shifts.Values)
                {
                    shiftRepository.UpsertShift(shift);
                }
            }
        }

        public void ContactParty(IState state, Party party, string message) => throw NoStoreDatabase(nameof(ContactParty));

        public void AddPartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime addTime) => throw NoStoreDatabase(nameof(AddPartyHistory));

        public void RemovePartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime removeTime) => throw NoStoreDatabase(nameof(RemovePartyHistory));

        public void SendBumpSms(IState state, ILocationSettings locationSettings, Order order, int kitchenQueueId) => throw NoStoreDatabase(nameof(SendBumpSms));

        public void SendElectronicReceipt(Guid locationId, Order order) => throw NoStoreDatabase(nameof(SendElectronicReceipt));
    }
}
