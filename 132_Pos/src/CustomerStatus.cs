using System;

namespace Pos
{
    /// <summary>
    /// Used as flags to determine what type of communication a customer has a agreed to with the business.
    /// </summary>
    [Flags]
    public enum CustomerStatus : short
    {
        /// <summary>
        /// No communication.
        /// </summary>
        None = 0,

        /// <summary>
        /// Customer has agreed to receive communication regarding promotions with the business via email.
        /// </summary>
        EmailOptIn = 0x1,

        /// <summary>
        /// Customer has agreed to receive communication regarding promotions with the business via physical mail.
        /// </summary>
        PostalOptIn = 0x2,

        /// <summary>
        /// Customer has agreed to receive communication regarding promotions with the business via text message.
        /// </summary>
        TextOptIn = 0x4
    }
}
