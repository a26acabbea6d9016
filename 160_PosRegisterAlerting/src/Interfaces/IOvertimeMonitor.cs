namespace Pos.Register.Alerting.Interfaces
{
    /// <summary>
    /// The overtime monitor: alerts an employee just after they pass into overtime.
    /// </summary>
    public interface IOvertimeMonitor : IMonitor
    {
    }
}
