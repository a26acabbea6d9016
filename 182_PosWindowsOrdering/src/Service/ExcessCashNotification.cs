namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// A notice that a till's drawer holds more cash than allowed, as the excess cash audit
    /// service lists it.
    /// </summary>
    public class ExcessCashNotification
    {
    }
}
