/*
 * Something that can be printed into a PrintJob, and that can report whether printing must be
 * forced.
 */
namespace Pos.Register.Printing.Checkout
{
    public interface IPrintable
    {
        void Print(PrintJob printJob);

        bool ShouldForceToPrint();
    }
}
