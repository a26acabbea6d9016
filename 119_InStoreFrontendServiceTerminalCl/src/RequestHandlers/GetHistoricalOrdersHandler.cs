/*
 * Fetches a customer's past orders with a GET to customers/{CustomerId}/orders, sending Sort as
 * its integer value and MaxCount as query parameters. The envelope's Data holds the orders as JSON
 * text. That text is deserialized a second time with type names enabled, and the nested binder
 * checks every named type before Json.NET creates it. The resulting List<HistoricalOrder> is
 * wrapped in HistoricalOrders and then in the reply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pos.Historical;
using Pos.InStoreClientService.Message;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Handler for get historical orders request.
    /// </summary>
    public class GetHistoricalOrdersHandler : TerminalRequestHandler<GetHistoricalOrdersRequest, GetHistoricalOrdersReply>
    {
        /// <summary>
        /// These settings are static and shared by all instances. TypeNameHandling.Objects lets
        /// each object's $type pick its concrete class, which is why every name must pass the
        /// binder.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            SerializationBinder = new HistoricalOrderSerializationBinder()
        };

        /// <summary>
        /// Resolves type names only to the historical order model types and the generic collections built from them.
        /// </summary>
        internal sealed class HistoricalOrderSerializationBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                {
                    // Throwing here aborts the whole DeserializeObject call, so no partial order
                    // list is returned.
                    throw new JsonSerializationException($"Type '{typeName}' is not permitted in historical order data.");
                }

                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so HistoricalOrder[] passes and
                // object[] does not.
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    // For example, Dictionary<string, decimal?> passes: Dictionary<,> is in
                    // System.Collections.Generic, string is listed, and decimal? is Nullable<>
                    // over decimal. Dictionary<string, object> fails on its object argument.
                    var isAllowedDefinition = definition == typeof(Nullable<>)
                        || definition.Namespace == "System.Collections.Generic"
                        || definition.Assembly == typeof(HistoricalOrder).Assembly;
                    return isAllowedDefinition && type.GetGenericArguments().All(IsAllowed);
                }

                return type.Assembly == typeof(HistoricalOrder).Assembly
                    || type.IsPrimitive
                    || type.IsEnum
                    || type == typeof(string)
                    || type == typeof(decimal)
                    || type == typeof(DateTime)
                    || type == typeof(DateTimeOffset)
                    || type == typeof(TimeSpan)
                    || type == typeof(Guid);
            }
        }

        /// <summary>
        /// Constructs the handler.
        /// </summary>
        public GetHistoricalOrdersHandler(TerminalRequestHandlerArgs<GetHistoricalOrdersRequest> args) : base(args, Method.GET)
        {
        }

        /// <inheritdoc />
        protected override string GetResource() => GetLocationResource($"customers/{Request.CustomerId}/orders?sort={(int) Request.Sort}&maxcount={Request.MaxCount}");
        
        /// <inheritdoc />
        protected override GetHistoricalOrdersReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // Data is cast to string, so it must hold the orders as JSON text rather than as
            // nested JSON.
            return new GetHistoricalOrdersReply(new HistoricalOrders(JsonConvert.DeserializeObject<List<HistoricalOrder>>((string)ResponseEnvelope.Data, _serializerSettings)));
        }
    }
}
