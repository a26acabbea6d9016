/*
 * Carries the order text used to build an add-order request payload.
 */
using InStore.CommunicationHub.Common.InstoreAPI;

namespace InStore.CommunicationHub.Models;

public class AddOrderArgs : IArgs
{
    public string? Order { get; set; }
}
