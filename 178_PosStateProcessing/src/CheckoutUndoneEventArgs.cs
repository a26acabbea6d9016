/*
 * Carries the till whose checkout was undone, along with its checkout tip payouts; both arguments
 * must be non-null.
 */
using System;
using System.Collections.Generic;
using Pos.State.TillManagement;
using Pos.Utilities;

namespace Pos.State.Processing {
    public class CheckoutUndoneEventArgs : EventArgs {
        public Till Till { get; }
        public IList<CheckoutTipPayout> CheckoutTipPayouts { get; } = new List<CheckoutTipPayout>();

        public CheckoutUndoneEventArgs(Till till, IEnumerable<CheckoutTipPayout> checkoutTipPayouts) {
            this.Till = Guard.ArgumentNotNull(till, nameof(till));
            // The payouts are copied into the list, so later changes to the source sequence do not
            // show up here.
            Guard.ArgumentNotNull(checkoutTipPayouts, nameof(checkoutTipPayouts));
            ((List<CheckoutTipPayout>)this.CheckoutTipPayouts).AddRange(checkoutTipPayouts);
        }
    }
}
