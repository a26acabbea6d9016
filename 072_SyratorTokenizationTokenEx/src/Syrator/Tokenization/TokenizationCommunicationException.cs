using System;

namespace Syrator.Tokenization
{
    /// <summary>
    /// The tokenization service could not be reached.
    /// </summary>
    public class TokenizationCommunicationException : Exception
    {
        public TokenizationCommunicationException(string message) : base(message)
        {
        }
    }
}
