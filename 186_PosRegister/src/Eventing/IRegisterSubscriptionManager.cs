using Pos.Windows.Eventing;

namespace Pos.Register.Eventing
{
    /// <summary>
    /// The register's own subscription manager, beside the terminal window application's.
    /// </summary>
    public interface IRegisterSubscriptionManager : ISubscriptionManager
    {
    }
}
