/*
 * Holds one till's checkout record with its tip payouts and a deleted flag, and reads and writes
 * them in a fixed binary layout.
 */
using System.Collections.Generic;

using Syrator.Foundation;

using Pos.State.TillManagement;

namespace Pos.State
{
    /*----------------------*/
    /*---------- Checkout ------*/
    /*----------------------*/

    ///-------------------------------------------------------------------------------------------------
    /// <summary> A till checkout with its tip payouts. </summary>
    ///-------------------------------------------------------------------------------------------------
    public class Checkout : ISerialize
    {

        #region Properties
        public bool Deleted { get; set; }
        int _tillNumber;
        List<CheckoutTipPayout> _tipPayouts;

        internal int TillNumber
        {
            get => _tillNumber;
        }

        public List<CheckoutTipPayout> TipPayouts
        {
            get => _tipPayouts;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the till number at 0 and the payout list null until Read fills them.
        /// </summary>
        public Checkout()
        {
        }

        /// <summary>
        /// Stores the caller's list reference, so later changes the caller makes to that list show
        /// up in TipPayouts.
        /// </summary>
        public Checkout(int tillNumber, List<CheckoutTipPayout> tipPayouts)
        {
            _tillNumber = tillNumber;
            _tipPayouts = tipPayouts;
        }

        #endregion
        /// <summary>
        /// Reads the till number, the payout count, that many payout objects and then Deleted. This
        /// order has to match Write exactly.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _tillNumber = reader.ReadInt32();

            // The count prefix sizes the new list; a count of zero yields an empty list, not null.
            int cnt = reader.ReadInt32();

            _tipPayouts = new List<CheckoutTipPayout>(cnt);

            for (int i = 0; i < cnt; i++)
            {
                var tipPayout = reader.ReadObject<CheckoutTipPayout>();
                _tipPayouts.Add(tipPayout);
            }

            Deleted = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writes the till number, then the count prefix that Read uses, then the payouts and
            // finally Deleted.
            writer.WriteInt32(_tillNumber);

            writer.WriteInt32(_tipPayouts.Count);

            foreach (CheckoutTipPayout item in _tipPayouts)
            {
                writer.WriteObject(item);
            }

            writer.WriteBoolean(Deleted);
        }
    }
}
