/*
 * Message that pairs a Deposit contract, null until assigned, with a location id.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Deposits;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpsertDepositCommand
    {
        public Deposit Deposit { get; set; }

        public Guid LocationId { get; set; }
    }
}
