/*
 * Derives directly from Exception, not PosException, and can be created with or without a message.
 */
using System;

namespace Pos.Exceptions
{
    public class SendUserAccountDetailsException : Exception
    {
        #region Construction

        public SendUserAccountDetailsException(string message) : base(message) {}

        public SendUserAccountDetailsException(){}

        #endregion
    }
}
