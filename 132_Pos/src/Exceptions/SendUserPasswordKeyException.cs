/*
 * Derives directly from Exception, not PosException; it can be created with or without a message.
 */
using System;

namespace Pos.Exceptions
{
    public class SendUserPasswordKeyException : Exception
    {
        #region Construction

        public SendUserPasswordKeyException(string message) : base(message) { }

        public SendUserPasswordKeyException() { }

        #endregion
    }
}
