/*
 * Message that wraps one StateErrorMessage contract with its location id; the object starts as
 * null.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.State;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ReportStateErrorCommand
    {
        public Guid LocationId { get; set; }
        public StateErrorMessage StateErrorMessage { get; set; }
    }
}
