/*
 * Declares creation of IPersistenceCommandJob runners, either bound to a given IPersistenceCommand
 * or built with no command argument.
 */
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs;

namespace Pos.Register.StateSynchronization.Factories.Interfaces
{
    public interface IJobRunnerFactory
    {
        IPersistenceCommandJob CreateJobRunner(IPersistenceCommand persistenceCommand);
        IPersistenceCommandJob CreateJobRunner();
    }
}
