/*
 * Prints one line with text at the left and right edges. Unlike FillLine, Left and NewLine, it
 * forces its section to print.
 */
namespace Pos.Register.Printing.Checkout
{
    internal class LeftRight : IPrintable
    {
        private readonly string _left;
        private readonly string _right;

        public LeftRight(string left, string right)
        {
            _left = left;
            _right = right;
        }

        public void Print(PrintJob printJob)
        {
            printJob.AddLeftAndRightLine(_left, _right);
        }

        public bool ShouldForceToPrint() { return true; }
    }
}
