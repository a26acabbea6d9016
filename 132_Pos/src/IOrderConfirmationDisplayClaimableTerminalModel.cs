using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
    /// <inheritdoc />
    /// <summary>
    /// An interface for an OCD terminal's eligible terminal Ids.
    /// </summary>
    public interface IOrderConfirmationDisplayClaimableTerminalModel : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the ocd database id.
        /// </summary>
        int OcdId { get; set; }

        /// <summary>
        /// Gets or sets the OCD's associated Auto Claimable Register Id.
        /// </summary>
        int AutoClaimableRegisterId { get; set; }

        /// <summary>
        /// Gets the terminal Ids.
        /// </summary>
        List<int> TerminalIds { get; }
    }
}
