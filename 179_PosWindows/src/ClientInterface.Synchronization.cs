/*
 * Part of ClientInterface that passes in-store synchronization calls on to PosService: each method
 * packs its arguments into a request object and gives MakeRequest a lambda that calls the service
 * with 60000 as its last argument. The topology call returns the service's topology result; the
 * state call returns nothing and first logs the terminal statuses.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using Pos.State;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.State.Terminal;
using Pos.Windows.Interfaces;
using System.Linq;
using IOrderService = Pos.Windows.Interfaces.IOrderValidationService;
using IPayAtTableService = Pos.Windows.Interfaces.IPayAtTableService;


namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderService, IPayAtTableService
    {
        #region IServiceHost

        public InStoreTopology.InStoreTopology SynchronizeInStoreTopology( InStoreTopology.InStoreTopology inStoreTopology)
        {
            var request = new SynchronizeInStoreTopologyRequest(inStoreTopology);
            
            return MakeRequest<SynchronizeInStoreTopologyRequest, InStoreTopology.InStoreTopology>( r => PosService.SynchronizeInStoreTopology(r, 60000), request );
        }

        public void SynchronizeState(JournalEntryList journalEntries, TerminalStatusInfos terminalStatuses, StateSignature sourceStateSignature, bool handleUnprocessedEvents)
        {
            var request = new SynchronizeStateRequest(journalEntries, terminalStatuses, sourceStateSignature, handleUnprocessedEvents);

            // Only each entry's Status is logged, as JSON; terminalStatuses must not be null,
            // since Select throws on a null source.
            _logger.Value.LogInformation(@"Synchronizing Terminal Statuses: " + JsonConvert.SerializeObject(terminalStatuses.Select(i => i.Status)));

            MakeRequest<SynchronizeStateRequest>( r => PosService.SynchronizeState(r, 60000), request );
        }

        #endregion
    }
}
