/*
 * Immutable pairing of a payment with its order and a flag for whether it sits on the employee's
 * till; all three are fixed by the constructor and exposed read-only.
 */
using Pos.State;

namespace Pos.Windows.Controls.Panels.AdjustTips
{
    public class TippablePaymentTuple
    {
        private readonly bool _isOnEmployeesTill;
        private readonly Pos.State.Ordering.IPayment _payment;
        private readonly Pos.State.Order _order;

        public bool IsOnEmployeesTill { get { return this._isOnEmployeesTill; } }

        public Order Order { get { return this._order; } }

        public Pos.State.Ordering.IPayment Payment { get { return this._payment; } }

        public TippablePaymentTuple
        (
            Pos.State.Ordering.IPayment payment,
            Order order,
            bool isOnEmployeesTill
        )
        {
            this._payment = payment;
            this._order = order;
            this._isOnEmployeesTill = isOnEmployeesTill;
        }
    }
}
