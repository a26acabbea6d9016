/*
 * Synchronizes data by POSTing the request, mapped to DataToSynchronize, to the synchronize path
 * under the location resource. The reply's Data is read as a list of contract SynchronizationGroup
 * through a serializer that carries DataSynchronizationItemJsonConverter. That list is then mapped
 * to SynchronizationGroups.
 */
using System.Collections.Generic;
using InStoreFrontendService.Contracts.Formatters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.InStoreClientService.Message;
using Pos.Synchronization;
using RestSharp;
using ContractsReports = Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SynchronizeDataHandler : TerminalRequestHandler<SynchronizeDataRequest, SynchronizationGroups>
    {
        /// <summary>
        /// Api path that should be appended to the base uri
        /// </summary>
        public const string Path = "synchronize";

        /// <summary>
        /// Constructs the handler
        /// </summary>
        public SynchronizeDataHandler(TerminalRequestHandlerArgs<SynchronizeDataRequest> args)
            : base(args, Method.POST) { }

        /// <inheritdoc />
        protected override object GetBody()
        {
            return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Synchronization.DataToSynchronize>(Request);
        }

        /// <inheritdoc />
        protected override string GetResource()
        {
            return GetLocationResource(Path);
        }

        /// <inheritdoc />
        protected override SynchronizationGroups GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            var data = ResponseEnvelope.Data;
            // The converter takes part only because it is registered on this serializer, which is
            // built afresh on each call.
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new DataSynchronizationItemJsonConverter());
            var reportResponse = data.ToObject<List<ContractsReports.SynchronizationGroup>>(serializer);
            return Mapper.Map<SynchronizationGroups>(reportResponse);
        }
    }
}
