/*
 * Finds message handler registrations by reflection. A type yields one tuple per closed
 * IMessageHandler<T> interface it implements, pairing T with the type itself. ScanAssembly applies
 * this to each exported class and concatenates the results, so classes without such an interface
 * add nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Syrator.Messaging.Sqs.Client.MessageHandling
{
    public static class MessageHandlerScanner
    {
        public static List<MessageMessageHandlerTuple> AnalyzeType(Type potentialHandlerType)
        {
            if (potentialHandlerType == null)
            {
                throw new ArgumentNullException(nameof(potentialHandlerType));
            }

            // A class implementing IMessageHandler<A> and IMessageHandler<B> gives two tuples, (A,
            // type) and (B, type). A type with neither gives an empty list.
            return potentialHandlerType.GetInterfaces()
                                       .Where(i => i.IsGenericType)
                                       .Where(i => i.GetGenericTypeDefinition() == typeof(IMessageHandler<>))
                                       .Select(i => new MessageMessageHandlerTuple(i.GetGenericArguments()[0], potentialHandlerType))
                                       .ToList();
        }

        public static List<MessageMessageHandlerTuple> ScanAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            // Only publicly exported classes are examined; interfaces and value types are skipped.
            var exportedTypes = assembly.GetExportedTypes().Where(i => i.IsClass);

            var tuples = new List<MessageMessageHandlerTuple>();

            foreach (var exportedType in exportedTypes)
            {
                tuples.AddRange(AnalyzeType(exportedType));
            }

            return tuples;
        }
    }

    /// <summary>
    /// Immutable pair of a message type and the handler type for it. The internal constructor
    /// rejects nulls and takes the message type first.
    /// </summary>
    public class MessageMessageHandlerTuple
    {
        public Type HandlerType { get; }
        public Type MessageType { get; }

        internal MessageMessageHandlerTuple(Type messageType, Type handlerType)
        {
            MessageType = messageType ?? throw new ArgumentNullException(nameof(messageType));
            HandlerType = handlerType ?? throw new ArgumentNullException(nameof(handlerType));
        }
    }
}
