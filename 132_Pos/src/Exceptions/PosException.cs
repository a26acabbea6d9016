namespace Pos.Exceptions
{
    using System;

    /// <summary>
    /// Base of the point-of-sale's own exceptions: a handler that catches it catches every
    /// business rule the register, state and services raise.
    /// </summary>
    public class PosException : Exception
    {
        #region Construction

        public PosException() { }

        public PosException(string message) : base(message) { }

        public PosException(string message, Exception innerException) : base(message, innerException) { }

        #endregion
    }
}
