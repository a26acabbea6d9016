using System;

namespace Syrator.Tokenization
{
    /// <summary>
    /// The tokenization service answered but refused or failed the request.
    /// </summary>
    public class TokenizationException : Exception
    {
        public TokenizationException(string message) : base(message)
        {
        }

        public TokenizationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
