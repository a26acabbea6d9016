/*
 * CreditCardException subtype signalling that a transaction is already settled.
 */
using System;

namespace Syrator.Credit
{
    public class AlreadySettledException : CreditCardException
    {
        public AlreadySettledException()
        {
        }

        public AlreadySettledException(string message) : base(message)
        {
        }
    }
}
