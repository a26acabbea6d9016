using Microsoft.Extensions.Logging;
using Pos.Register.Data;
using Pos.State.Processing;

namespace Pos.Register.Service
{
    /// <summary>
    /// Hands out journaled state services over the register's journal (PosRegister.db) and the
    /// state processor of the state they keep.
    /// </summary>
    public class JournaledStateServiceFactory : IJournaledStateServiceFactory
    {
        private readonly IJournalRepository _journal;
        private readonly StateProcessor _stateProcessor;
        private readonly ILoggerFactory _loggerFactory;

        public JournaledStateServiceFactory(IJournalRepository journal, StateProcessor stateProcessor, ILoggerFactory loggerFactory)
        {
            _journal = journal;
            _stateProcessor = stateProcessor;
            _loggerFactory = loggerFactory;
        }

        public IJournaledStateService Create()
        {
            return new JournaledStateService(_journal, _stateProcessor, _loggerFactory.CreateLogger<JournaledStateService>());
        }
    }
}
