namespace Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs
{
    /// <summary>
    /// A job that sends persistence commands to the in-store frontend service.
    /// </summary>
    public interface IPersistenceCommandJob : IJobRunner
    {
    }
}
