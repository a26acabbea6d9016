/*
 * Exception for failed communication with a card processor. It derives directly from Exception,
 * not from CreditCardException.
 */
using System;

namespace Syrator.Credit
{
    public class CardProcessorCommunicationException : Exception
    {
        public CardProcessorCommunicationException()
        {
        }

        public CardProcessorCommunicationException(string message) : base(message)
        {
        }
    }
}
