/*
 * Exception for gift card operation failures, deriving directly from Exception.
 */
using System;

namespace Syrator.Credit
{
    public class GiftCardException : Exception
    {
        public GiftCardException()
        {
        }

        public GiftCardException(string message) : base(message)
        {
        }
    }
}
