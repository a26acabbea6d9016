/*
 * Exposes the register's key-value schema manager through IRegisterSchemaManager. It forwards the
 * connection, initialization, termination and the delete-on-terminate flag to that manager and
 * holds no state of its own beyond the reference and a logger factory. Calling Initialize again
 * reruns table creation, which is a no-op for existing tables, and the InStoreSettings migration.
 */
using Pos.InStoreClientService;
using Microsoft.Extensions.Logging;
using System.Data;

namespace Pos.Register.Data.Schema
{
    public class RegisterSchemaManager : IRegisterSchemaManager
    {
        private readonly ILoggerFactory _loggerFactory;

        public bool DeleteDbOnTerminate
        {
            get { return KeyValueSchemaManager.DeleteDbOnTerminate; }
            set { KeyValueSchemaManager.DeleteDbOnTerminate = value; }
        }
        public IRegisterKeyValueSchemaManager KeyValueSchemaManager { get; }

        public RegisterSchemaManager(IRegisterKeyValueSchemaManager registerKeyValueSchemaManager, ILoggerFactory loggerFactory)
        {
            KeyValueSchemaManager = registerKeyValueSchemaManager;
            _loggerFactory = loggerFactory;
        }

        public IDbConnection GetConnection()
        {
            return KeyValueSchemaManager.GetConnection();
        }

        public void Initialize()
        {
            KeyValueSchemaManager.Initialize();
        }

        public void Terminate()
        {
            KeyValueSchemaManager.Terminate();
        }
    }
}
