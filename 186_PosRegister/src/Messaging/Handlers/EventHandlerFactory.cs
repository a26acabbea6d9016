/*
 * Maps an inbound store message to the register's handler for it. GetHandler looks at the runtime
 * type of the message body. The promote-location-settings message goes through GetHandlers' list
 * of declared types, and a changeset publish request and a package validation request each get a
 * fresh handler. A JSON body is wrapped in a MessageEnvelope and sent, by the message's type name,
 * to the employee created or deleted handler. The constructor's dependencies are only held and
 * passed on; every call builds new handler instances, and a body it does not recognise gives null.
 */
using System;
using System.Collections.Generic;
using ChangesetService.Contracts.ChangesetPackage;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pos.Changesets.State.Validation;
using Pos.Register.Data.DataAccess;
using Pos.Register.Interfaces;
using Pos.Register.Messaging.Contracts;
using Pos.Register.Service.EmployeeSnapshot;
using Pos.Windows;
using Syrator.FeatureFlags.Abstractions;
using PublishChangesetRequest = ChangesetService.Contracts.Requests.PublishChangesetRequest;

namespace Pos.Register.Messaging.Handlers
{
    /// <summary>
    /// Creates the register's handlers of the store's inbound messages: by the in-store message
    /// types they declare (HandledMessageTypes), by the request a message's body is (a changeset
    /// publish, a package validation), or by the type an envelope names (the employee service's).
    /// The package validation's handler (PackageValidateRequestHandler, on 102's package classes)
    /// is compiled in the register program, which hands in its creation.
    /// </summary>
    public class EventHandlerFactory : IEventHandlerFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly IIsfsOutboxRepository _isfsOutboxRepository;
        private readonly IEmployeeSnapshotDateProvider _snapshotDateProvider;
        private readonly IPosWindowsClient _posWindowsClient;
        private readonly IRegisterClient _registerClient;
        private readonly Func<IMessageHandlerContext, IMessageHandler> _createPackageValidateHandler;

        public EventHandlerFactory(ILoggerFactory loggerFactory, IFeatureFlagValueService featureFlagValueService, IIsfsOutboxRepository isfsOutboxRepository,
            IEmployeeSnapshotDateProvider snapshotDateProvider, IPosWindowsClient posWindowsClient, IRegisterClient registerClient,
            Func<IMessageHandlerContext, IMessageHandler> createPackageValidateHandler)
        {
            _loggerFactory = loggerFactory;
            _featureFlagValueService = featureFlagValueService;
            _isfsOutboxRepository = isfsOutboxRepository;
            _snapshotDateProvider = snapshotDateProvider;
            _posWindowsClient = posWindowsClient;
            _registerClient = registerClient;
            _createPackageValidateHandler = createPackageValidateHandler;
        }

        public IList<IMessageHandler> GetHandlers(InStoreMessageType messageType, IMessageHandlerContext context)
        {
            var handlers = new List<IMessageHandler>();
            // The cast requires HandledMessageTypes to be a list or array at run time; a type not
            // in it leaves the returned list empty, never null.
            if (((IList<InStoreMessageType>)PromoteLocationSettingsMessageHandler.HandledMessageTypes).Contains(messageType))
            {
                handlers.Add(new PromoteLocationSettingsMessageHandler(_loggerFactory, context));
            }

            return handlers;
        }

        /// <summary>
        /// The handler of the context's message; null for a message of a type none handles.
        /// </summary>
        public IMessageHandler GetHandler(IMessageHandlerContext context)
        {
            var message = context.MessageReceipt.Message;
            switch (message.Body)
            {
                case PromoteLocationSettingsMessage _:
                    var handlers = GetHandlers(InStoreMessageType.PromoteLocationSettings, context);
                    // An empty list becomes null here, the same result as for an unknown body.
                    return handlers.Count > 0 ? handlers[0] : null;
                case PublishChangesetRequest _:
                    // Each request gets a new validation processor set up for immediate
                    // validation.
                    return new PublishChangesetRequestHandler(context, ChangesetApplyStateValidationProcessor.CreateForImmediateValidation(), _posWindowsClient, _registerClient, _loggerFactory);
                case LocationValidatePackageRequest _:
                    // The creator is optional: when none was passed to the constructor, ?.Invoke
                    // gives null, as for an unknown body.
                    return _createPackageValidateHandler?.Invoke(context);
                // The envelope takes CreatedTime through UtcDateTime, so its time is UTC whatever
                // offset the message had, and the body is written back to text with
                // JToken.ToString.
                case JToken body:
                    // An envelope: its type and version name the message, its body is JSON.
                    var envelope = new MessageEnvelope
                    {
                        CausationId = message.CausationId,
                        CorrelationId = message.CorrelationId,
                        CreatedTime = message.CreatedTime.UtcDateTime,
                        Message = body.ToString(),
                        MessageId = message.MessageId,
                        MessageType = message.MessageType,
                        MessageVersion = (uint)message.MessageVersion
                    };
                    // Only the employee created and deleted types are handled, and any other type
                    // name falls through to null; the deleted handler is also given the context's
                    // location settings.
                    switch (message.MessageType)
                    {
                        case InboundMessageTypes.EmployeeCreated:
                            return new EmployeeCreatedMessageHandler(_featureFlagValueService, _isfsOutboxRepository, _loggerFactory, context.State, envelope, _snapshotDateProvider);
                        case InboundMessageTypes.EmployeeDeleted:
                            return new EmployeeDeletedMessageHandler(_featureFlagValueService, context.LocationSettings, _loggerFactory, context.State, envelope, _snapshotDateProvider,
                                _isfsOutboxRepository);
                    }

                    return null;
                default:
                    return null;
            }
        }
    }
}
