using System;
using System.Collections.Generic;
using Syrator.Core;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Register.Data.Models;
using Pos.State;
using Pos.Utilities;

namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// The message id is built from the entity id and the command type. A second message for the
    /// same pair therefore overwrites the first one.
    /// </summary>
    public class IsfsOutboxRepository : IIsfsOutboxRepository
    {
        private readonly IState _state;
        private readonly IRepository<string, IsfsOutboxModel> _outboxRepository;

        public IsfsOutboxRepository(IRepository<string, IsfsOutboxModel> outboxRepository, IState state)
        {
            _state = state.ArgumentNotNull(nameof(state));
            _outboxRepository = outboxRepository.ArgumentNotNull(nameof(outboxRepository));
        }

        /// <inheritdoc />
        /// <summary>
        ///     Add a message into the outbox repository.
        /// </summary>
        /// <typeparam name="T">All Dto Types.</typeparam>
        /// <param name="entityId">
        ///     The entity identifier. Combined with the command type it forms the Id of the message,
        ///     EG: 234567-MenuItemMaster.
        /// </param>
        /// <param name="commandType">The command type.</param>
        /// <param name="payload">The payload of Dto.</param>
        public void InsertOutboxMessage<T>(int entityId, IsfsOutboxCommandType commandType, T payload)
        {
            // The business date is read from the current state at insert time, and its time of day
            // is removed before it is stored.
            var outboxModel = GenerateIsfsOutboxModel(entityId, commandType, payload, _state.BusinessDate);
            _outboxRepository.Upsert(outboxModel.Id, outboxModel);
        }

        public void UpsertOutboxMessage(IsfsOutboxModel isfsOutboxModel)
        {
            _outboxRepository.Upsert(isfsOutboxModel.Id, isfsOutboxModel);
        }

        public IEnumerable<IsfsOutboxModel> GetOutboxMessages()
        {
            return _outboxRepository.GetAll();
        }

        public void DeleteOutboxMessage(string id)
        {
            _outboxRepository.Delete(id);
        }

        private IsfsOutboxModel GenerateIsfsOutboxModel<T>(int entityId, IsfsOutboxCommandType commandType,
            T payload, DateTime businessDate)
        {
            // The payload is serialized to JSON and stored with its CLR type from typeof(T). For
            // example, entity 234567 with MenuItemMaster gives the id "234567-MenuItemMaster". New
            // messages always start with no send attempts.
            return new IsfsOutboxModel($"{entityId}-{commandType}",
                entityId, businessDate.Date, commandType, typeof(T),
                JsonConvert.SerializeObject(payload), 0,
                DateTimeOffset.UtcNow);
        }
    }
}
