using Syrator.Foundation;

namespace Pos
{
    /// <inheritdoc />
    /// <summary>
    /// An interface for an OCD terminal's claimed terminal Id.
    /// </summary>
    public interface IOrderConfirmationDisplayClaimedTerminalModel : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the ocd database id.
        /// </summary>
        int OcdId { get; set; }

        /// <summary>
        /// Gets or sets the terminal id.
        /// </summary>
        int? TerminalId { get; set; }
    }
}
