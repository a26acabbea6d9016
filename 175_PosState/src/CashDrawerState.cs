/*
 * Tracks which till a cash drawer holds and works out how much cash should be in it. CashInDrawer
 * reads the assigned Till's starting bank, cash tender totals, petty account totals and cash
 * skims. Assigning CurrentTill moves the subscription to the till's TillUpdated event and resets
 * the excess-cash warning fields. Later till changes are re-raised as CashDrawerTillUpdated. Only
 * TillNumber is serialized, so after loading CurrentTill is null and CashInDrawer reads 0 until a
 * till is assigned again.
 */
using System;
using System.Linq;

using Syrator.Foundation;

using Pos.State.EventArguments;

namespace Pos.State
{
    #region CashDrawerState Class
    /*---------------------------------------------*/
    /*--------------- CashDrawerState Class --------*/
    /*---------------------------------------------*/
    ///-------------------------------------------------------------------------------------------------
    /// <summary> A cash drawer state. </summary>
    ///-------------------------------------------------------------------------------------------------

    public class CashDrawerState : ISerialize
    {
        #region Fields
        /// <summary>
        /// Static, so every CashDrawerState instance takes this same lock while computing
        /// CashInDrawer.
        /// </summary>
        private static readonly object _lockObject = new object();
        #endregion

        #region Properties

        /// <summary>
        /// Expected cash is the starting bank plus cash tenders plus CashOut petty totals, minus
        /// CashIn petty totals, minus all skims. For example, bank 100, cash tenders 250, a CashOut
        /// account at 20, a CashIn account at 5 and skims of 150 give 100 + 250 + 20 - 5 - 150 =
        /// 215.
        /// </summary>
        public decimal CashInDrawer
        {
            get
            {
                lock ( _lockObject )  // Need to do this calculation in a thread safe manner.
                {
                    // With no till assigned there is nothing to count, so the result is zero
                    // rather than an exception.
                    if ( CurrentTill == null )
                    {
                        return 0;
                    }

                    decimal cashInDrawer = 0;

                    // First, determine the starting bank.

                    cashInDrawer += CurrentTill.StartingBank;

                    // Next, determine the amount of cash collected so far.

                    if ( CurrentTill.CashTenderId != 0 )
                    {
                        // Sums every tender total whose TenderType is Cash, whatever its
                        // dictionary key. This runs only when the till has a nonzero CashTenderId;
                        // otherwise tenders add nothing.
                        cashInDrawer += ( from i in CurrentTill.TenderTotals.Values where i.TenderType == TenderType.Cash select i.Total ).Sum();
                    }

                    // Next, handle any petty cash transactions.

                    foreach ( PettyAccountTotals item in CurrentTill.PettyAccounts.Values )
                    {
                        // Petty account types other than CashOut and CashIn leave the amount
                        // unchanged.
                        switch ( item.PettyAccountType )
                        {
                            case PettyAccountType.CashOut:
                                cashInDrawer += item.Total;
                                break;
                            case PettyAccountType.CashIn:
                                cashInDrawer -= item.Total;
                                break;
                            default:
                                break;
                        }
                    }

                    // Next, handle any cash skim transactions.

                    cashInDrawer -= ( from i in CurrentTill.CashSkims select i.Amount ).Sum();

                    return cashInDrawer;
                }
            }
        }
        #endregion

        ///-------------------------------------------------------------------------------------------------
        /// <summary> The current till. </summary>
        ///
        /// <value> The current till. </value>
        ///-------------------------------------------------------------------------------------------------
        private Till currentTill;
        [SerializeIgnore]
        public Till CurrentTill
        {
            get
            {
                return currentTill;
            }
            set
            {
                // Detaches from the previous till first so its later updates stop reaching this
                // drawer. Reassigning the same till therefore leaves a single subscription.
                if ( currentTill != null )
                {
                    currentTill.TillUpdated -= OnCurrentTill_TillUpdated;
                }

                currentTill = value;

                if ( currentTill != null )
                {
                    currentTill.TillUpdated += OnCurrentTill_TillUpdated;
                }

                // A new till starts excess-cash warning tracking over: the counter goes to zero,
                // the warning is hidden and the first warning time is cleared.
                CountSinceLastExcessCashWarning = 0;
                ShowExcessCashWarning = false;
                InitialExcessCashWarningTime = null;

                // Raised with empty arguments on every assignment, including null, so listeners
                // refresh even when no till is attached.
                CashDrawerTillUpdated?.Invoke(this, new TillUpdatedEventArgs());

            }
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Gets or sets the till number. </summary>
        ///
        /// <value> The till number. </value>
        ///-------------------------------------------------------------------------------------------------
        public int TillNumber { get; set; }

        private void OnCurrentTill_TillUpdated(object sender, TillUpdatedEventArgs e)
        {
            // Passes the till's own arguments through, so a PettyAccountId set by the till reaches
            // drawer listeners.
            CashDrawerTillUpdated?.Invoke(this, e); // Propagate for others to listen to.
        }

        public event EventHandler<TillUpdatedEventArgs> CashDrawerTillUpdated;
        public int CountSinceLastExcessCashWarning;
        public bool ShowExcessCashWarning;
        public DateTime? InitialExcessCashWarningTime;
        /// <summary>
        /// Starts true, and OrderFrequencyCount starts at 1. Unlike the three fields above, the
        /// CurrentTill setter does not reset them.
        /// </summary>
        public bool CashOverflowFlag = true;
        public int OrderFrequencyCount = 1;

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Initializes a new instance of the CashDrawerState class. </summary>
        ///-------------------------------------------------------------------------------------------------
        public CashDrawerState()
        {
        }
        #region ISerialize Members

        /// <summary>
        /// The binary layout is only the till number, so Write must emit the same single Int32.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            TillNumber = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TillNumber);
        }
        #endregion
    }
    #endregion
}
