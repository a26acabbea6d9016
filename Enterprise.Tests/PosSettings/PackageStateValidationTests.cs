/*
 * Checks that the validator processor refuses to apply a settings changeset while the live
 * register state conflicts with it: a terminated employee who still has an open shift, and an end
 * of day in progress. A small ILocationState built in the test supplies the register's state. It
 * answers only the employee lookup and the end-of-day flag. The immediate and scheduled processors
 * run over the same arguments, so any difference in their error counts comes from which checks
 * each one includes.
 */
using System;
using System.Collections.Generic;
using Pos;
using Pos.Changesets.State.Validation;
using Pos.Settings.Changes;
using Pos.State;
using Pos.State.Labor;
using Pos.State.Ordering;
using Syrator;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>The state checks of 129 that run before a changeset package is applied to a live register.</summary>
    public class PackageStateValidationTests
    {
        /// <summary>The live state the validators read: one employee's state and the end-of-day flag.</summary>
        private class LiveState : ILocationState
        {
            /// <summary>
            /// Keyed by employee id. GetEmployeeState reads it and returns null for an id that is
            /// not present, so an employee missing here looks to the validators like one with no
            /// live state.
            /// </summary>
            public Dictionary<int, EmployeeState> Employees { get; } = new Dictionary<int, EmployeeState>();
            public decimal CurrentStateVersion { get; set; }
            public bool EndOfDayRunning { get; set; }
            public KitchenQueues KitchenQueues { get; set; }
            public KitchenViews KitchenViews { get; set; }
            /// <summary>
            /// Orders is the only member besides Employees that is given a value, so a validator
            /// reading it sees an empty collection; the other state properties stay null.
            /// </summary>
            public Orders Orders { get; set; } = new Orders();
            public Parties Parties { get; set; }
            public Promotions Promotions { get; set; }
            public Tenders Tenders { get; set; }
            public Tills Tills { get; set; }
            public EmployeeState GetEmployeeState(int employeeId) => Employees.TryGetValue(employeeId, out var state) ? state : null;
            /// <summary>
            /// Every remaining member throws. A validator that starts relying on any of them makes
            /// this test fail with NotSupportedException instead of reading an invented answer.
            /// </summary>
            public bool CanEmployeeApplyDiscounts(int employeeId, int terminalId) => throw new NotSupportedException();
            public CashDrawerState GetCashDrawerState(int cashDrawerId) => throw new NotSupportedException();
            public List<OrderDeferredItemStatus> GetDeferredOrderItems(Order order) => throw new NotSupportedException();
            public int GetEmployeeTillNumber(int employeeId, int terminalId, bool excludePublic = false) => throw new NotSupportedException();
            public List<int> GetEmployeeTillNumbers(int employeeId, int terminalId, bool excludePublic = false) => throw new NotSupportedException();
            public IKitchenQueueState GetKitchenQueueState(int kitchenQueueId) => throw new NotSupportedException();
            public IList<KeyValuePair<int, KitchenQueueState>> GetKitchenQueueStates() => throw new NotSupportedException();
            public short GetMaxKitchenOrderSendNumber(long registerOrderId) => throw new NotSupportedException();
            public OrderConfirmationDisplayState GetOrderConfirmationDisplayState() => throw new NotSupportedException();
            public IList<int> GetQueuesUsingSendNumber(long registerOrderId, short sendNumber) => throw new NotSupportedException();
            public bool HasOpenOrder(Predicate<Order> excludeFunc = null, OpenOrderOptions options = OpenOrderOptions.IncludeFuture) => throw new NotSupportedException();
            public bool TillHasOpenOrder(int tillNumber) => throw new NotSupportedException();
            public bool IsEmployeeCurrentlyDeliveryDriver(int employeeId) => throw new NotSupportedException();
        }

        [Fact]
        public void ImmediatePublishIsRefusedWhileATerminatedEmployeeIsClockedInAndTheEndOfDayRuns()
        {
            var settings = new LocationSettings();
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cook" });
            // Terminated makes the employee inactive in the new settings, while job 2 is still one
            // the settings define.
            var employee = new Employee { Id = 7, DisplayName = "Ann", Terminated = true };
            employee.Jobs.Add(new EmployeeJob { Id = 1, JobId = 2 });
            settings.Employees.Add(7, employee);

            var shifts = new Shifts();
            shifts.Add(Guid.NewGuid(), new Shift { EmployeeId = 7, JobId = 2 }); // no end time: clocked in
            var state = new LiveState { EndOfDayRunning = true };
            // The live state still holds an open shift for id 7, which is the clocked-in half of
            // the first error.
            state.Employees.Add(7, new EmployeeState { Shifts = shifts, CurrentJob = new EmployeeJob { Id = 1, JobId = 2 } });
            // The changeset is empty and the same settings object fills both settings arguments,
            // so both errors must come from the settings and the live state alone.
            var args = new ChangesetApplyStateValidatorArgs(new Changeset(), settings, settings, state);

            var errors = ChangesetApplyStateValidationProcessor.CreateForImmediateValidation().ValidateState(args);

            // Assert.Equal compares the sequences in order, so the employee error must be reported
            // before the end-of-day error. The Assert.Single below only counts the scheduled run's
            // errors; it does not check which one is returned.
            Assert.Equal(new[]
            {
                "Invalid clocked in employee. Employees may not be made inactive or deleted.",
                "Can't proceed because an end of day is currently running. Please wait until it completes."
            }, errors);
            // A scheduled publish does not wait on the end of day.
            Assert.Single(ChangesetApplyStateValidationProcessor.CreateForScheduledValidation().ValidateState(args));
        }
    }
}
