namespace Pos.Windows.Common.Printing
{
    /// <summary>
    /// Where a print run of an order stands, handed to the printer messages so they can show it
    /// (the chit's "X Of Y").
    /// </summary>
    public class OrderPrintState
    {
        public ChitPrintState ChitPrintState { get; set; }
    }
}
