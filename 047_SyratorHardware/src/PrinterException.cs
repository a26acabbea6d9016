using System;

namespace Syrator.Hardware
{
    /// <summary>
    /// Wraps port and connection failures so callers catch one exception type whatever the
    /// transport.
    /// </summary>
    public class PrinterException : Exception
    {
        public PrinterException(Exception inner) : base(inner?.Message, inner)
        {
        }

        public PrinterException(string message) : base(message)
        {
        }
    }
}
