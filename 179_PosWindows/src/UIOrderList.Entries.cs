using System.Collections.Generic;
using System.Linq;
using Pos.State.Ordering;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// The header row of one seat's items when the job groups items by seat; seat 0 is the
        /// whole party.
        /// </summary>
        public class SeatEntry : ObjectBaseInt32
        {
            public SeatEntry(int seat) : base(seat)
            {
                Seat = seat;
            }

            public int Seat { get; }
        }

        /// <summary>
        /// The subtotal row under one seat's items.
        /// </summary>
        public class SeatSubtotalEntry : ObjectBaseInt32
        {
            public SeatSubtotalEntry(int seat, decimal subtotal) : base(seat)
            {
                Seat = seat;
                Subtotal = subtotal;
            }

            public int Seat { get; }

            public decimal Subtotal { get; }
        }

        /// <summary>
        /// Every row the mapping covers, on every page it reaches.
        /// </summary>
        private List<PageMapRow> ConvertRelativeRowsToPageMappedRows(PageMapping pageMap)
        {
            return pageMap.PageMap.SelectMany(page => page.Value.Select(row => new PageMapRow(row, page.Key))).ToList();
        }

        /// <summary>
        /// Rows of the page now shown.
        /// </summary>
        private List<PageMapRow> ConvertRelativeRowsToPageMappedRows(List<int> rows)
        {
            return rows.Select(row => new PageMapRow(row, _currentPage)).ToList();
        }
    }
}
