/*
 * Exception type for cash drawer failures, built either around an inner exception or from a
 * message.
 */
using System;

namespace Syrator.Hardware
{
    public class CashDrawerException : Exception
    {
        internal CashDrawerException(Exception inner) : base(null, inner)
        {
        }

        internal CashDrawerException(string message) : base(message)
        {
        }
    }
}
