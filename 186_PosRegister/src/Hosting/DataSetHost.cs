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
using Pos.Windows;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// The data set the master register hosts: the host (DataSet.Host) of the master's own state,
    /// which hands each event that state reports (its end of day, its message handlers' events) to
    /// the store's state of the POS service the register hosts, numbered in the store's sequence of
    /// its source (an event of sequence 0 keeps it); the store applies it and raises it to every
    /// terminal, the master included.
    /// Reports each event the store applies (the master's and the other terminals', a login at
    /// the register too) and each terminal's status the store takes. The store host's lookups are the store's.
    /// </summary>
    public class DataSetHost : IHostDataSet
    {
        public static DataSetHost Instance { get; } = new DataSetHost();

        public event EventHandler<PosEventArgs> EventReported;

        public event EventHandler<Pos.State.Terminal.TerminalStatus> TerminalStatusReported;

        private IState _hostedState;

        /// <summary>
        /// The store's state of the POS service this register hosts; set when it starts hosting.
        /// </summary>
        public IState HostedState
        {
            get => _hostedState;
            set
            {
                _hostedState = value;
                if (value?.Host is Pos.InStoreClientService.Hosting.PosHostDataSet host)
                {
                    host.EventApplied += evt => EventReported?.Invoke(this, new PosEventArgs(evt, EventProcessOptions.None));
                    host.TerminalStatusUpdated += status => TerminalStatusReported?.Invoke(this, status);
                }
            }
        }

        private IHostDataSet StoreHost => HostedState.Host;

        public int SourceId => StoreHost.SourceId;

        public void ReportEvent(IState state, ILocationSettings settings, EventBase evt, bool fromSync, JournalEntryStatus journalEntryStatus)
        {
            lock (HostedState.LockObject)
            {
                if (evt.IsJournaled && evt.Sequence != 0)
                {
                    evt.Sequence = HostedState.GetSourceNextSequence(evt.Source);
                }

                StoreHost.ReportEvent(HostedState, (ILocationSettings)HostedState, evt, fromSync, journalEntryStatus);
            }
        }

        public Customer GetCustomer(Guid customerId) => StoreHost.GetCustomer(customerId);

        public Customer GetCustomerByEmail(string eMailAddress) => StoreHost.GetCustomerByEmail(eMailAddress);

        public Customer LookupCustomerByAccount(string accountNumber) => StoreHost.LookupCustomerByAccount(accountNumber);

        public void AddFutureDateOrder(Guid locationId, DateTime createdBusinessDate, Order order) => StoreHost.AddFutureDateOrder(locationId, createdBusinessDate, order);

        public Order GetFutureDateOrder(Guid locationId, long orderId) => StoreHost.GetFutureDateOrder(locationId, orderId);

        public void UpdateFutureDateOrderStatus(Guid locationId, long orderId, FutureDateOrderStatus status, DateTime modifiedTime) =>
            StoreHost.UpdateFutureDateOrderStatus(locationId, orderId, status, modifiedTime);

        public void UpdateFutureDateOrder(Guid locationId, Order order, DateTime modifiedTime) => StoreHost.UpdateFutureDateOrder(locationId, order, modifiedTime);

        public bool HasEmployeeLoggedIn(Guid locationId, DateTime businessDate, int employeeId) => StoreHost.HasEmployeeLoggedIn(locationId, businessDate, employeeId);

        public Employee GetEmployeeByFingerprint(Guid locationId, byte[] fingerprint) => StoreHost.GetEmployeeByFingerprint(locationId, fingerprint);

        public Pos.Synchronization.Fingerprint.FingerprintData GetEmployeeFingerprintData(Guid locationId, int employeeId) =>
            StoreHost.GetEmployeeFingerprintData(locationId, employeeId);

        public void SaveFingerprintConsent(Guid locationId, int targetEmployeeId, DateTime consentDate) => StoreHost.SaveFingerprintConsent(locationId, targetEmployeeId, consentDate);

        public SynchronizationGroups SynchronizeLocalNonStateData(SynchronizationGroups groups) => StoreHost.SynchronizeLocalNonStateData(groups);

        public Shifts GetShifts(Guid locationId, int employeeId, DateRange dateRange, bool includeDeleted) => StoreHost.GetShifts(locationId, employeeId, dateRange, includeDeleted);

        public void UpdateForEndOfDay(IState state, ILocationSettings locationSettings, EODCompleteEvent endOfDayCompletedEvent) =>
            StoreHost.UpdateForEndOfDay(state, locationSettings, endOfDayCompletedEvent);

        public void ContactParty(IState state, Party party, string message) => StoreHost.ContactParty(state, party, message);

        public void AddPartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime addTime) => StoreHost.AddPartyHistory(locationId, businessDate, party, addTime);

        public void RemovePartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime removeTime) => StoreHost.RemovePartyHistory(locationId, businessDate, party, removeTime);

        public void SendBumpSms(IState state, ILocationSettings locationSettings, Order order, int kitchenQueueId) => StoreHost.SendBumpSms(state, locationSettings, order, kitchenQueueId);

        public void SendElectronicReceipt(Guid locationId, Order order) => StoreHost.SendElectronicReceipt(locationId, order);
    }
}
