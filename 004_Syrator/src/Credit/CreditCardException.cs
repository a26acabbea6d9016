/*
 * Base exception for card transaction failures; AlreadySettledException derives from it.
 */
using System;

namespace Syrator.Credit
{
    public class CreditCardException : Exception
    {
        public CreditCardException()
        {
        }

        public CreditCardException(string message) : base(message)
        {
        }
    }
}
