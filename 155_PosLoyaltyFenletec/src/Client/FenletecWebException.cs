/*
 * Carries an error reply's body as the message and its HTTP status. Two helpers tell client (4xx)
 * failures from server (5xx) failures.
 */
using System;

namespace Pos.Loyalty.Fenletec.Client
{
    public class FenletecWebException : Exception
    {
        public int HttpCode { get; }

        public FenletecWebException(string errorMessage, int httpCode) : base(errorMessage)
        {
            HttpCode = httpCode;
        }

        public bool Is40xWebException => HttpCode >= 400 && HttpCode <= 499;

        public bool Is50xWebException => HttpCode >= 500 && HttpCode <= 599;
    }
}
