/*
 * Prints one left-aligned text line. It never makes its section print on its own.
 */
namespace Pos.Register.Printing.Checkout
{
    internal class Left : IPrintable
    {
        private readonly string _left;

        public Left(string text)
        {
            _left = text;
        }

        public void Print(PrintJob printJob)
        {
            printJob.AddLine(_left);
        }

        public bool ShouldForceToPrint() { return false; }
    }
}
