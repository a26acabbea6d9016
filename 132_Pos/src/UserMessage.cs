/*
 * Maps known exception types to the resource text shown to the user. The checks run in order, and
 * subclasses of each type match too.
 */
namespace Pos
{
    using System;
    using Syrator.Credit;
    using Syrator.Foundation;
    using Syrator.Tokenization;
    using Pos.Exceptions;
    using Pos.Resources;

    public static class UserMessage
    {
        #region Public Methods

        public static string GetForException(Exception exception)
        {
            if (exception is CardProcessorCommunicationException)
            {
                return UserMessages.CardProcessorCommunicationError;
            }

            if (exception is InvalidDestinationForJobException)
            {
                return UserMessages.InvalidDestinationForJob;
            }

            if (exception is OpenOrdersAtEodException)
            {
                return UserMessages.OpenOrdersAtEod;
            }

            if (exception is TokenizationCommunicationException)
            {
                return UserMessages.TokenizationCommunicationError;
            }

            if(exception is UnexpectedException)
            {
                return UserMessages.UnexpectedHostError;
            }

            // Any other exception, or null, throws NotSupportedException, so callers may only pass
            // the listed types.
            throw new NotSupportedException();
        }

        #endregion
    }
}
