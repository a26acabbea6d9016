/*
 * Fixes the result type to Void for handlers that return no data. The request arguments and HTTP
 * method are passed straight to TerminalRequestHandler.
 */
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.Services;
using Newtonsoft.Json;
using Pos.Converters;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public abstract class VoidRequestHandler<TRequest> : TerminalRequestHandler<TRequest, Void>
        where TRequest: class
    {
        protected VoidRequestHandler(TerminalRequestHandlerArgs<TRequest> args, Method method) : base(args, method)
        {
        }
    }
}
