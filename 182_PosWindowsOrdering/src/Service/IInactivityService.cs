/*
 * Controls a timer through two calls, StartTimer and StopTimer.
 */
namespace Pos.Windows.Ordering.Service
{
    public interface IInactivityService
    {
        void StartTimer();

        void StopTimer();
    }
}
