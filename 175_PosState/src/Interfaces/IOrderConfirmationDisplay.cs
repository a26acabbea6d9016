/*
 * Describes an order confirmation display: its id and name, the terminal lists it may be claimed
 * from or is eligible for, optional default and claimed terminals, and a Clone method.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Interfaces
{
    public interface IOrderConfirmationDisplay : ISerialize
    {
        List<int> ClaimableTerminalIds { get; set; }
        /// <summary>
        /// These ids are nullable, so each can be unset independently of the others.
        /// </summary>
        int? ClaimedTerminalId { get; set; }
        int? DefaultTerminalId { get; set; }
        int? AutoClaimableRegisterId { get; set; }
        List<int> EligibleTerminalIds { get; set; }
        int Id { get; set; }
        string Name { get; set; }
        IOrderConfirmationDisplay Clone();
    }
}
