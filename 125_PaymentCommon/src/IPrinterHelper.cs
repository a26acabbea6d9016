/*
 * Declares a local printer check, with an overload that can suppress error messages.
 */
namespace Payment.Common
{
    public interface IPrinterHelper
    {
        bool CheckLocalPrinter();
        bool CheckLocalPrinter(bool suppressErrorMessages);
    }
}
