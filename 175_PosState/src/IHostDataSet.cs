using System;
using Syrator.Foundation;
using Pos.State.Ordering;
using Pos.State.Labor;
using Pos.State.Events;
using Pos.Settings;
using Pos.Synchronization;
using Pos.Synchronization.Fingerprint;
using Pos.State.Data;

namespace Pos.State
{
    /// <summary>
    ///     Defines an interface for accessing the SQL Server database that supports the Restaurant Management Server.
    /// </summary>
    public interface IHostDataSet
    {
        /// <summary>
        ///     Gets the ID of the source that reads from and writes to this data set.
        /// </summary>
        int SourceId { get; }

        /// <summary>
        ///     Get an customer by customer ID.
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        Customer GetCustomer(Guid customerId);

        /// <summary>
        ///     Get a customer that is associated with the given email address.
        /// </summary>
        /// <param name="eMailAddress"></param>
        /// <returns></returns>
        Customer GetCustomerByEmail(string eMailAddress);

        /// <summary>
        ///     Get a customer that is associated with the given account id.
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        Customer LookupCustomerByAccount(string accountNumber);

        /// <summary>
        ///     Register an order that has a future date.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="createdBusinessDate"></param>
        /// <param name="order"></param>
        void AddFutureDateOrder(Guid locationId, DateTime createdBusinessDate, Order order);

        /// <summary>
        ///     Get an order that is scheduled for a future date.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        Order GetFutureDateOrder(Guid locationId, long orderId);

        /// <summary>
        ///     Update the status of a future order.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="orderId"></param>
        /// <param name="status"></param>
        /// <param name="modifiedTime"></param>
        void UpdateFutureDateOrderStatus(Guid locationId, long orderId, FutureDateOrderStatus status, DateTime modifiedTime);

        /// <summary>
        ///     Update for an order that is scheduled for a future date.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="order"></param>
        /// <param name="modifiedTime"></param>
        void UpdateFutureDateOrder(Guid locationId, Order order, DateTime modifiedTime);

        /// <summary>
        ///     Gets whether the specified employee has logged in as an employee (as opposed to an employee class) during the
        ///     specified business date.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="businessDate"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        bool HasEmployeeLoggedIn(Guid locationId, DateTime businessDate, int employeeId);

        /// <summary>
        ///     Gets an employee by their biometric fingerprint.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="fingerprint"></param>
        /// <returns></returns>
        Employee GetEmployeeByFingerprint(Guid locationId, byte[] fingerprint);

        /// <summary>
        ///     Gets data for an employee's biometric fingerprint.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        Pos.Synchronization.Fingerprint.FingerprintData GetEmployeeFingerprintData(Guid locationId, int employeeId);

        /// <summary>
        ///     Saves whether an employee has consented to authenticating their identity using their biometric fingerprint.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="targetEmployeeId"></param>
        /// <param name="consentDate"></param>
        void SaveFingerprintConsent(Guid locationId, int targetEmployeeId, DateTime consentDate);

        /// <summary>
        ///     Exports the synchronization groups specified according the the destinations and last-synchronized version numbers
        ///     in the groups collection.
        /// </summary>
        /// <param name="groups">
        ///     The sychronization groups. The destination and LastSynchronizedVersion must be set for each
        ///     group.
        /// </param>
        /// <returns></returns>
        SynchronizationGroups SynchronizeLocalNonStateData(SynchronizationGroups groups);

        /// <summary>
        /// Get shifts per employee query from the database
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="employeeId"></param>
        /// <param name="dateRange"></param>
        /// <param name="includeDeleted"></param>
        Shifts GetShifts(Guid locationId, int employeeId, DateRange dateRange, bool includeDeleted);

        /// <summary>
        ///     This will run the end of day workflow to save the business day journals and historical data at end of day
        /// </summary>
        /// <param name="state"></param>
        /// <param name="locationSettings"></param>
        /// <param name="endOfDayCompletedEvent"></param>
        void UpdateForEndOfDay(IState state, ILocationSettings locationSettings, EODCompleteEvent endOfDayCompletedEvent);
        /// <summary>
        ///     This records an event. If the event is a state event and the journal entry status is processed it will update the internal state.
        ///     If the event is a non-state event it will not update the internal state.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="settings"></param>
        /// <param name="evt"></param>
        /// <param name="fromSync"></param>
        /// <param name="journalEntryStatus"></param>
        void ReportEvent(IState state, ILocationSettings settings, EventBase evt, bool fromSync, JournalEntryStatus journalEntryStatus);

        /// <summary>
        ///     Contact the host server for the party with the given message.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="party"></param>
        /// <param name="message"></param>
        void ContactParty(IState state, Party party, string message);

        /// <summary>
        ///     Add party history.  One event can have add and remove history for a party
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="businessDate"></param>
        /// <param name="party"></param>
        /// <param name="addTime"></param>
        void AddPartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime addTime);

        /// <summary>
        ///     Remove party history.  One event can have add and remove history for a party
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="businessDate"></param>
        /// <param name="party"></param>
        /// <param name="removeTime"></param>
        void RemovePartyHistory(Guid locationId, DateTime businessDate, Party party, DateTime removeTime);
        /// <summary>
        /// Allows the host data set to send an order to the bump device queue.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="locationSettings"></param>
        /// <param name="order"></param>
        /// <param name="kitchenQueueId"></param>
        void SendBumpSms(IState state, ILocationSettings locationSettings, Order order, int kitchenQueueId);

        /// <summary>
        ///     Allows the host data set to an electronic receipt for the specified order.
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="order"></param>
        void SendElectronicReceipt(Guid locationId, Order order);
    }
}
