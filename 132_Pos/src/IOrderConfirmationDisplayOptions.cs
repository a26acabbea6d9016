namespace Pos
{
    /// <summary>
    /// Defines a set of options for an Order Confirmation Display.
    /// </summary>
    public interface IOrderConfirmationDisplayOptions : IDisplayOptions
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets a value indicating whether this OCD is using Auto Claim.
        /// </summary>
        bool AutoClaim { get; }

        /// <summary>
        /// Gets the port speed for serial connections
        /// </summary>
        int BaudRate { get; }

        /// <summary>
        /// Gets the Com port number used for serial connections.
        /// </summary>
        int ComPort { get; }

        /// <summary>
        /// Gets the default terminal Id.
        /// </summary>
        int DefaultTerminalId { get; }

        /// <summary>
        /// Gets the eligible terminal Ids.
        /// </summary>
        EligibleTerminals EligibleTerminalIds { get; }

        /// <summary>
        /// Gets the interface type.
        /// </summary>
        OrderConfirmationDisplayInterfaceType InterfaceType { get; }

        /// <summary>
        /// Gets a value indicating whether this OCD is limiting registers that can claim.
        /// </summary>
        bool LimitRegisters { get; }

        /// <summary>
        /// Gets the Order Confirmation Display (Horton) model.
        /// </summary>
        OrderConfirmationDisplayModel Model { get; }
    }
}
