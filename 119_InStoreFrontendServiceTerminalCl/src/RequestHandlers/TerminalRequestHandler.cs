/*
 * Base for terminal request handlers. It requires a mapper and prepares JSON settings, which
 * GetReply uses to turn the response envelope's Data into a typed reply. Errors during that
 * conversion are rethrown as a JsonSerializationException that names the type being read.
 */
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.Services;
using Newtonsoft.Json;
using Pos.Converters;
using RestSharp;
using System;
using System.Collections.Generic;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public abstract class TerminalRequestHandler<TRequest, TResult> : RequestHandler<TRequest, TResult>
        where TRequest: class
        where TResult: class
    {
        protected IMapper Mapper { get; }
        protected JsonSerializerSettings JsonSettings { get; }

        protected TerminalRequestHandler(TerminalRequestHandlerArgs<TRequest> args, Method method) : base(args, method)
        {
            // A handler cannot be built without a mapper; a null mapper throws at construction.
            Mapper = args.Mapper ?? throw new ArgumentNullException(nameof(Mapper));
            // Null JSON values are skipped, so matching reply properties keep their defaults. The
            // converter listed here applies to every reply read through GetReply.
            JsonSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Error = HandleDeserializationError,
                Converters = new List<JsonConverter> {new ColorConverter()}
            };
        }

        /// <summary>
        /// Sets ResponseEnvelope as a side effect. It returns null when the envelope has no Data
        /// and does no deserialization in that case.
        /// </summary>
        protected TResponse GetReply<TResponse>(IRestResponse result) where TResponse : class
        {
            ResponseEnvelope = ParseResponseContent(result.Content);
            var reply = ResponseEnvelope.Data;
            if (reply == null)
            {
                return null;
            }
            var serializer = JsonSerializer.CreateDefault(JsonSettings);
            return reply.ToObject<TResponse>(serializer);
        }

        private void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
        {
            // The error is marked handled and then replaced by an exception that adds the sender's
            // full type name to the original message.
            args.ErrorContext.Handled = true;
            throw new JsonSerializationException($@"The following error was found when deserializing '{sender.GetType().FullName}': {args.ErrorContext.Error.Message}");
        }
    }
}
