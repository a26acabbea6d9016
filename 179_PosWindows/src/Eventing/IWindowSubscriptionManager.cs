namespace Pos.Windows.Eventing
{
    /// <summary>
    /// The subscription manager of a terminal window application; registered once at start and
    /// replaced on master promotion.
    /// </summary>
    public interface IWindowSubscriptionManager : ISubscriptionManager
    {
    }
}
