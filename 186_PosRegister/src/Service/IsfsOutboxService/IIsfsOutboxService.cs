/*
 * Outbox contract whose members cover listing stored outbox models, checking whether a message is
 * ready for exponential retry, deserializing its payload, sending it, and recording the outcome.
 * ProcessAllMessages handles the whole set, and Enable, Disable and Terminate control the service.
 */
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.Models;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.State;
using Pos.Windows;

namespace Pos.Register.Service.IsfsOutboxService
{
    public interface IIsfsOutboxService
    {
        List<IsfsOutboxModel> GetIsfsOutboxModels();
        bool IsMessageExponentialRetryReady(IsfsOutboxModel message);
        object DeserializeIsfsOutboxPayload(IsfsOutboxModel message);
        bool SendIsfsOutboxMessage(IsfsOutboxModel message);
        void ProcessAllMessages();
        /// <summary>
        /// The success flag passed here tells the repository update how the send attempt went.
        /// </summary>
        void UpdateRepositoryModel(IsfsOutboxModel model, bool success);
        void Disable();
        void Enable(bool connectionChanged);
        void Terminate();
        void CheckForBusinessDateChange(IsfsOutboxModel message);
    }
}
