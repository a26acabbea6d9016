using System.Collections.Generic;
using Pos.Register.Data.Enums;
using Pos.Register.Data.Models;

namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// Messages are inserted with an int entity id and a generic payload, but read back as
    /// IsfsOutboxModel and deleted by a string id.
    /// </summary>
    public interface IIsfsOutboxRepository
    {
        /// <summary>
        /// Inserts a new ISFS message in the outbox table.
        /// </summary>
        void InsertOutboxMessage<T>(int entityId, IsfsOutboxCommandType commandType, T payload);

        /// <summary>
        /// Fetches a collection of ISFS outbox messages from the outbox queue/table.
        /// </summary>
        IEnumerable<IsfsOutboxModel> GetOutboxMessages();

        /// <summary>
        /// Deletes a message from the Outbox table or queue.
        /// </summary>
        void DeleteOutboxMessage(string id);

        /// <summary>
        /// Updates or insert a new object in the isfs outbox queue or table.
        /// </summary>
        void UpsertOutboxMessage(IsfsOutboxModel isfsOutboxModel);
    }
}
