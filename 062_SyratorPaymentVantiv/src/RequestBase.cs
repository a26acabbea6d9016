using System;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// An abstract request base.
    /// </summary>
    public abstract class RequestBase
    {
        /// <summary>
        /// Gets or sets the bank ID.
        /// </summary>
        public string BankId { get; set; }

        /// <summary>
        /// Sets the lane id.
        /// </summary>
        public string LaneId { get; set; }

        /// <summary>
        /// Gets or sets the local transaction date and time.
        /// </summary>
        public DateTime LocalTransactionDateTime { get; set; }

        /// <summary>
        /// Gets or sets the merchant ID.
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// Gets or sets the optional processing indicators.
        /// </summary>
        public OptionalProcessingIndicators OptionalProcessingIndicators { get; set; }

        /// <summary>
        /// Gets or sets the terminal ID.
        /// </summary>
        public string TerminalId { get; set; }

        /// <summary>
        /// Gets the string representation of the request.
        /// </summary>
        /// <returns>The string representation of the request.</returns>
        public override string ToString()
        {
            // The header order is fixed: "I2.", "GY", four spaces, the message type identifier,
            // then the bit map type. Subclasses supply only the last two parts.
            var value = string.Empty;

            value += "I2.";
            value += "GY";
            // Four spaces fill a fixed-width slot in the header.
            value += string.Empty.PadLeft(4);
            value += GetMessageTypeIdentifier();
            value += GetBitMapType();

            return value;
        }

        /// <summary>
        /// Returns the message type identifier.
        /// </summary>
        /// <returns>The message type identifier.</returns>
        public abstract string GetMessageTypeIdentifier();

        /// <summary>
        /// Returns the bit map type.
        /// </summary>
        /// <returns>The bit map type.</returns>
        public abstract string GetBitMapType();
    }
}
