/*
 * Orders cash drawers by terminal id first and drawer number second, so each terminal's drawers
 * sort together in drawer-number order.
 */
using System.Collections.Generic;

namespace Pos.Register.Models
{
    /// <summary>
    /// Sorts cash drawers by terminal and drawer number.
    /// </summary>
    public class CashDrawerComparer : IComparer<CashDrawer>
    {
        /// <summary>
        /// Neither argument may be null, since both are dereferenced.
        /// </summary>
        public int Compare(CashDrawer detail1, CashDrawer detail2)
        {
            if (detail1.TerminalId != detail2.TerminalId)
            {
                return detail1.TerminalId.CompareTo(detail2.TerminalId);
            }
            
            return detail1.DrawerNumber != detail2.DrawerNumber ? detail1.DrawerNumber.CompareTo(detail2.DrawerNumber) : 0;
        }
    }
}
