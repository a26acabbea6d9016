/*
 * Prints one line filled with a single repeated character. Because ShouldForceToPrint returns
 * false, this line alone never makes a ReportSection print.
 */
namespace Pos.Register.Printing.Checkout
{
    internal class FillLine : IPrintable
    {
        private readonly char _filler;

        public FillLine(char filler)
        {
            _filler = filler;
        }

        public void Print(PrintJob printJob)
        {
            printJob.AddFilledLine(_filler);
        }

        public bool ShouldForceToPrint()
        {
            return false;
        }
    } // internal class FillLine : IPrintable
} // namespace Pos.Register.Printing.Checkout
