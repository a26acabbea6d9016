/*
 * Starts or stops the ordering main view's inactivity timer. Both calls do nothing when no main
 * view instance exists.
 */
using Syrator.Services;

namespace Pos.Windows.Ordering.Service;

internal class InactivityService : IInactivityService
{
	public void StartTimer()
	{
		OrderingMainView.Instance?.StartInactivityTimer();
	}

	public void StopTimer()
	{
		OrderingMainView.Instance?.StopInactivityTimer(unhookActivity: true);
	}
}
