/*
 * Contract for applying journal events that arrived out of order for a location and business date,
 * checked against a source state signature.
 */
using System;
using Pos.State.Persistence;
using Pos.State.Processing;

namespace Pos.InStoreClientService.Services
{
    public interface IStateSynchronizationService
    {
        void ProcessOutOfOrderEvents(Guid locationId, DateTime businessDate, JournalEntryList events, StateSignature sourceStateSignature);
    }
}
