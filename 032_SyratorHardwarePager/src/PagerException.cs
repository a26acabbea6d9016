/*
 * Pager failure; constructible only within this assembly, wrapping a cause or carrying a message.
 */
using System;

namespace Syrator.Hardware.Pager
{
    public class PagerException : Exception
    {
        internal PagerException(Exception inner)
            : base(null, inner)
        {
        }

        internal PagerException(string message)
            : base(message)
        {
        }
    }
}
