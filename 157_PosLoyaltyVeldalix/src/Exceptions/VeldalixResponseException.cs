/*
 * Exception carrying the deserialized service error next to its message, so callers can inspect
 * the error code and details.
 */
namespace Pos.Loyalty.VELDALIX.Exceptions
{
    using System;

    using Pos.Loyalty.VELDALIX.Responses;

    public class VeldalixResponseException : Exception
    {
        public VeldalixTransactionErrorResponse Error { get; set; }

        public VeldalixResponseException(string msg, VeldalixTransactionErrorResponse error) : base(msg)
        {
            Error = error;
        }
    }
}
