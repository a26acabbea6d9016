/*
 * Prints an empty line and never forces its enclosing section to print.
 */
namespace Pos.Register.Printing.Checkout
{
    internal class NewLine : IPrintable
    {
        public void Print(PrintJob printJob)
        {
            printJob.AddNewLine();
        }

        public bool ShouldForceToPrint() { return false; }
    }
}
