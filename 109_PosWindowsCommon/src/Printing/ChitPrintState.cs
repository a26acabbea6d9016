namespace Pos.Windows.Common.Printing
{
    /// <summary>
    /// The chit being printed: its 1-based index among the order's item chits and their count.
    /// </summary>
    public class ChitPrintState
    {
        public int ItemIndex { get; set; }

        public int TotalItemChitCount { get; set; }
    }
}
