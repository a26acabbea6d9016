/*
 * Exception type for SMS errors, created either without a message or with one passed to the base.
 */
using System;

namespace Syrator.Sms
{
    public class SmsException : Exception
    {
        public SmsException()
        {  
        }

        public SmsException(string message)
            : base(message)
        {
        }
    }
}
