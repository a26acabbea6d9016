/*
 * Converts state events into persistence commands and rebuilds stored commands from their saved
 * form. Only a ChangesetPublishedEvent produces a command, carrying the event's location, business
 * date, sequence and XML journal form; every other event yields an empty list. Stored rows become
 * typed commands again by parsing the command type name and deserializing the JSON data into the
 * class registered for that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pos.Register.Data.Models;
using Pos.Register.StateSynchronization.Constants;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Models.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.State.Events;
using Pos.State.Persistence;

namespace Pos.Register.StateSynchronization.Factories
{
    /// <summary>
    /// Builds persistence commands from state events, and back from the rows PersistedCommandJob
    /// stores (the command type's name and the command as JSON).
    /// </summary>
    public class PersistenceCommandFactory : IPersistenceCommandFactory
    {
        /// <summary>
        /// Pairs each command type with the class its JSON is read into. A type added to
        /// CommandTypes but not here makes CreatePersistenceCommands throw KeyNotFoundException for
        /// rows of that type.
        /// </summary>
        private static readonly Dictionary<CommandTypes, Type> CommandClasses = new Dictionary<CommandTypes, Type>
        {
            [CommandTypes.AddFutureDateOrderCommand] = typeof(AddFutureDateOrderInStoreCommand),
            [CommandTypes.AddLoyaltyActivityForNewCardCommand] = typeof(AddLoyaltyActivityForNewCardInStoreCommand),
            [CommandTypes.AddCustomerCommand] = typeof(AddNewCustomerInStoreCommand),
            [CommandTypes.ChangesetPublishedCommand] = typeof(ChangesetPublishedEventCommand),
            [CommandTypes.DeleteLoyaltyActivityForOrderCommand] = typeof(DeleteLoyaltyActivityForOrderInStoreCommand),
            [CommandTypes.ProcessClosedOrderForLoyaltyCommand] = typeof(ProcessClosedOrderForLoyaltyInStoreCommand),
            [CommandTypes.SendElectronicReceiptCommand] = typeof(SendElectronicReceiptInStoreCommand),
            [CommandTypes.SendOrderBumpEmailCommand] = typeof(SendOrderBumpEmailInStoreCommand),
            [CommandTypes.SetLoginCommand] = typeof(SetLoginInStoreCommand),
            [CommandTypes.UpdateFutureDateOrderCommand] = typeof(UpdateFutureDateOrderInStoreCommand),
            [CommandTypes.UpdateFutureDateOrderStatusCommand] = typeof(UpdateFutureDateOrderStatusInStoreCommand),
        };

        /// <summary>
        /// A published changeset is sent as its journal data. The other commands come from events
        /// of another state model than this one's (README, Kept out), so they yield none here.
        /// </summary>
        public List<IPersistenceCommand> CreatePersistenceCommand(EventBase eventBase)
        {
            // An empty list, never null, is returned for unhandled events; PersistedCommandService
            // treats a count of zero as nothing to queue.
            var commands = new List<IPersistenceCommand>();
            if (eventBase is ChangesetPublishedEvent)
            {
                commands.Add(new ChangesetPublishedEventCommand
                {
                    LocationId = eventBase.LocationId,
                    BusinessDate = eventBase.BusinessDate,
                    Sequence = eventBase.Sequence,
                    JournalData = StatePersister.WriteEventToXml(eventBase)
                });
            }

            return commands;
        }

        public List<IPersistenceCommand> CreatePersistenceCommands(List<PersistenceCommandsModel> persistenceCommandModels)
        {
            // A null input gives null, not an empty list. Enum.Parse throws on an unknown type
            // name, so one bad row makes the whole call throw and no commands come back. For
            // example, a row with "SetLoginCommand" is read as SetLoginInStoreCommand.
            return persistenceCommandModels?
                .Select(model => (IPersistenceCommand)JsonConvert.DeserializeObject(model.Data, CommandClasses[(CommandTypes)Enum.Parse(typeof(CommandTypes), model.CommandType)]))
                .ToList();
        }
    }
}
