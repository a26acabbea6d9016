/*
 * Exposes the current party to scripts through read-only methods, while the host's SetCurrentParty
 * replaces CurrentParty. Each method returns its default when CurrentParty is null, before
 * reaching ExceptionProtect, and otherwise reads the party inside ExceptionProtect. The defaults
 * are zero, an empty string or false, except for Closed, which reports true.
 */
namespace Pos.Windows.Ordering.Scripting
{
    using System.Linq;
    using System.Runtime.InteropServices;
    using Pos.State;
    using Pos.Windows.Common;

    [ComVisible(true)]
    public class ScriptableParty : ScriptableObject
    {
        #region Properties

        /// <summary>
        /// Set by the host through SetCurrentParty; null while no party is current.
        /// </summary>
        internal Party CurrentParty { get; set; }

        #endregion Properties

        #region Constructors

        internal ScriptableParty(IScriptHost host)
            : base(host)
        {
        }

        #endregion Constructors

        #region Methods

        public int GuestCount()
        {
            int result = 0;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = (int)CurrentParty.Size;
            });
            return result;
        }

        public int OrderCount()
        {
            int result = 0;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                // Counts every order of the party, open and closed alike, so it equals
                // OpenOrderCount plus ClosedOrderCount.
                result = CurrentParty.Orders.Count();
            });
            return result;
        }

        public int OpenOrderCount()
        {
            int result = 0;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = CurrentParty.Orders.Values.Where(p => !p.Closed).Count();
            });
            return result;
        }

        public int ClosedOrderCount()
        {
            int result = 0;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = CurrentParty.Orders.Values.Where(p => p.Closed).Count();
            });
            return result;
        }

        /// <summary>
        /// Sums the balances of all orders, closed ones included: balances of 12.50 and -2.00 give
        /// 10.50.
        /// </summary>
        public decimal Balance()
        {
            decimal result = 0.0m;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                foreach (Order order in CurrentParty.Orders.Values)
                {
                    result += order.Balance;
                }
            });
            return result;
        }

        public bool Closed()
        {
            // With no current party, the party counts as closed.
            bool result = true;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = CurrentParty.Closed;
            });
            return result;
        }

        public bool IsTable()
        {
            bool result = false;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                // Any non-zero TableId counts as a table.
                result = CurrentParty.TableId != 0;
            });
            return result;
        }

        public bool IsTab()
        {
            bool result = false;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = CurrentParty.IsTab;
            });
            return result;
        }

        public string Name()
        {
            string result = string.Empty;
            if (CurrentParty == null)
            {
                return result;
            }
            ExceptionProtect(delegate()
            {
                result = CurrentParty.Name;
            });
            return result;
        }

        #endregion Methods
    }
}
