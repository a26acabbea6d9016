/*
 * Maps message body types to handler types and creates a handler when one is requested.
 * Registrations come from MessageHandlerScanner, either for one type through AddHandler or for
 * every exported class of an assembly through ScanAssembly. Both paths feed AddHandlers, which
 * fills one dictionary keyed by message type. GetHandler looks up the body's exact runtime type,
 * then calls the injected delegate to build an instance of the registered handler type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Syrator.Messaging.Sqs.Client.MessageHandling
{
    public class MessageHandlerFactory : IMessageHandlerFactory
    {        
        public delegate object InstanceFactoryDelegate(Type type);

        private readonly InstanceFactoryDelegate _instanceFactoryDelegate;
        /// <summary>
        /// Keyed by exact message type, so a body whose type only derives from or implements a
        /// registered type finds no entry.
        /// </summary>
        private readonly IDictionary<Type, MessageMessageHandlerTuple> _handlerLookup = new Dictionary<Type, MessageMessageHandlerTuple>();
        
        public MessageHandlerFactory(InstanceFactoryDelegate instanceFactoryDelegate)
        {
            _instanceFactoryDelegate = instanceFactoryDelegate ?? throw new ArgumentNullException(nameof(instanceFactoryDelegate));
        }

        public void AddHandler(Type handlerType)
        {
            if (handlerType == null)
            {
                throw new ArgumentNullException(nameof(handlerType));                
            }

            var tuples = MessageHandlerScanner.AnalyzeType(handlerType);

            // A type that implements no closed IMessageHandler<T> yields an empty list and is
            // rejected here, while ScanAssembly silently skips such classes.
            if (tuples.Count == 0)
            {
                throw new ArgumentException($"Type '{handlerType.FullName}' is not a valid message handler.");
            }

            AddHandlers(tuples);
        }

        private void AddHandlers(IList<MessageMessageHandlerTuple> tuples)
        {
            foreach (var tuple in tuples)
            {
                // Registering the same handler type again for a message type just overwrites the
                // entry. A different handler type throws, and tuples earlier in the list stay
                // registered.
                if (_handlerLookup.TryGetValue(tuple.MessageType, out var existingHandler))
                {                    
                    if(existingHandler.HandlerType != tuple.HandlerType)
                    {
                        throw new InvalidOperationException($"Multiple message handlers registered for type '{tuple.MessageType}'.");
                    }
                }
                _handlerLookup[tuple.MessageType] = tuple;
            }
        }

        public IMessageHandler GetHandler(object messageBody)
        {
            if (messageBody == null)
            {
                throw new ArgumentNullException(nameof(messageBody));
            }

            var type = messageBody.GetType();

            if (!_handlerLookup.TryGetValue(type, out var tuple))
            {                
                throw new ArgumentException($"No handler registered for '{type.FullName}'");
            }

            // The delegate receives the handler type, so each call can produce a new instance. A
            // non-null result that isn't an IMessageHandler makes the cast below throw.
            var handler = _instanceFactoryDelegate(tuple.HandlerType);
            return (IMessageHandler)handler;            
        }

        public void ScanAssembly(Assembly assembly)
        {
            AddHandlers(MessageHandlerScanner.ScanAssembly(assembly));
        }
    }
}
