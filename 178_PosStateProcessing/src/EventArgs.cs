/*
 * Immutable payloads that StateProcessor events hand to listeners such as
 * StateProcessorEventListener. Each constructor passes its arguments through ArgumentNotNull and
 * stores the value that call returns in get-only properties. CheckedOutEventArgs differs from the
 * rest: it copies a sequence into its own list, and it takes an optional till that is not checked.
 */
using System;

using Pos.State.Labor;
using Pos.State.TillManagement;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Pairs the shift with the break whose end is being reported, so a handler can read both
    /// without looking the shift up in state.
    /// </summary>
    public class BreakEndedEventArgs : EventArgs
    {
        #region Constructors

        public BreakEndedEventArgs(Shift shift, Break @break)
        {
            Shift = shift.ArgumentNotNull(nameof(shift));
            Break = @break.ArgumentNotNull(nameof(@break));
        }

        #endregion Constructors

        #region Properties

        public Break Break { get; }
        public Shift Shift { get; }

        #endregion Properties
    }

    /// <summary>
    /// Same shape as BreakEndedEventArgs, but raised for a break that has started.
    /// </summary>
    public class BreakStartedEventArgs : EventArgs
    {
        #region Constructors

        public BreakStartedEventArgs(Shift shift, Break @break)
        {
            Shift = shift.ArgumentNotNull(nameof(shift));
            Break = @break.ArgumentNotNull(nameof(@break));
        }

        #endregion Constructors

        #region Properties

        public Break Break { get; }
        public Shift Shift { get; }

        #endregion Properties
    }

    public class CashDrawerAssignedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// The employee id is an int, so ArgumentNotNull receives a boxed or generic value type
        /// here rather than a reference.
        /// </summary>
        public CashDrawerAssignedEventArgs(int employeeId, Till till)
        {
            EmployeeId = employeeId.ArgumentNotNull(nameof(employeeId));
            Till = till.ArgumentNotNull(nameof(till));
        }

        #endregion Constructors

        #region Properties

        public int EmployeeId { get; }
        public Till Till { get; }

        #endregion Properties
    }

    /// <summary>
    /// Carries only the till, since no employee is tied to this event.
    /// </summary>
    public class CashDrawerMadePublicEventArgs : EventArgs
    {
        #region Constructors

        public CashDrawerMadePublicEventArgs(Till till)
        {
            Till = till.ArgumentNotNull(nameof(till));
        }

        #endregion Constructors

        #region Properties

        public Till Till { get; }

        #endregion Properties
    }

    public class CashDrawerPaidInOutEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Only the pay-in/out record and the event time are stored on the instance.
        /// </summary>
        public CashDrawerPaidInOutEventArgs(DateTime businessDate, PaidInOut paidInOut, DateTime eventTime)
        {
            PaidInOut = paidInOut.ArgumentNotNull(nameof(paidInOut));
            EventTime = eventTime.ArgumentNotNull(nameof(eventTime));
        }

        #endregion Constructors

        #region Properties

        public PaidInOut PaidInOut { get; }

        public DateTime EventTime { get; }

        #endregion Properties
    }

    public class CheckedOutEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// The property initializer on CheckoutTipPayouts runs before this constructor body, so the
        /// list already exists here and the cast always succeeds. An empty sequence leaves it
        /// empty. A null till is accepted and stored as is.
        /// </summary>
        public CheckedOutEventArgs(System.Collections.Generic.IEnumerable<CheckoutTipPayout> checkoutTipPayouts, Till till = null)
        {
            checkoutTipPayouts.ArgumentNotNull(nameof(checkoutTipPayouts));
            ((System.Collections.Generic.List<CheckoutTipPayout>)CheckoutTipPayouts).AddRange(checkoutTipPayouts);

            Till = till;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The getter cannot be reassigned, but the list it returns is mutable, so any handler can
        /// add or remove payouts that later handlers will then see.
        /// </summary>
        public System.Collections.Generic.IList<CheckoutTipPayout> CheckoutTipPayouts { get; } = new System.Collections.Generic.List<CheckoutTipPayout>();

        public Till Till { get; }

        #endregion Properties
    }

    public class CheckoutEditedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Raised with the till whose checkout was edited.
        /// </summary>
        public CheckoutEditedEventArgs(Till till)
        {
            Till = till.ArgumentNotNull(nameof(till));
        }

        #endregion Constructors

        #region Properties

        public Till Till { get; }

        #endregion Properties
    }
}
