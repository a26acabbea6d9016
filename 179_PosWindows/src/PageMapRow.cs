namespace Pos.Windows
{
    /// <summary>
    /// A row of the order list: its index on its page and the page's index.
    /// </summary>
    public class PageMapRow
    {
        public PageMapRow(int rowIndex, int pageIndex)
        {
            RowIndex = rowIndex;
            PageIndex = pageIndex;
        }

        public int RowIndex { get; }

        public int PageIndex { get; }
    }
}
