/*
 * Implements the table service repository contract, keeping a logger and a client interface
 * supplied by the caller or a dependency injection container.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.DataAccess;
using Pos.Windows;

namespace Pos.Register.TableService.DataAccess
{
    public class TableServiceRepository : ITableServiceRepository
    {
        private ILogger<ITableServiceRepository> _logger;
        private IClientInterface _clientRepository;

        /// <summary>
        /// Both dependencies are stored exactly as passed, with no checks or copies.
        /// </summary>
        public TableServiceRepository(ILogger<ITableServiceRepository> logger, IClientInterface clientRepository)
        {
            _logger = logger;
            _clientRepository = clientRepository;
        }
    }
}
