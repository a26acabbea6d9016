/*
 * Wraps loyalty failures and reports whether a card processor communication error sits in the
 * inner-exception chain, looking through nested LoyaltyException wrappers.
 */
using System;

using Syrator.Credit;

namespace Pos.Loyalty.Core
{
    public class LoyaltyException : Exception
    {
        #region Public Properties

        public bool HasUnderlyingCommunicationException
        {
            get
            {
                if (InnerException is CardProcessorCommunicationException)
                {
                    return true;
                }

                // Recurses only through LoyaltyException wrappers, so Loyalty, then
                // InvalidOperation, then CardProcessorCommunication yields false.
                return InnerException is LoyaltyException && ((LoyaltyException)InnerException).HasUnderlyingCommunicationException;
            }
        }

        #endregion

        #region Public Constructors

        public LoyaltyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Reuses the inner message; a null argument throws when Message is read.
        /// </summary>
        public LoyaltyException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public LoyaltyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
