/*
 * Ties end-of-day status to the ordering inactivity timer. The timer is stopped when end of day
 * starts and is restarted after a failure reported from another terminal. The status is set before
 * the base handler runs.
 */
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Windows.Enums;
using Pos.Windows.Service;

namespace Pos.Windows.Ordering.Service;

public class OrderingEndOfDayService : EndOfDayService
{
	public override void OnFailed(int terminalId)
	{
		base.Status = EndOfDayStatus.Inactive;
		// A terminal id of 0 means no terminal. The timer restarts only for a known terminal whose
		// number differs from this client's terminal number.
		Terminal terminal = ((terminalId == 0) ? null : PosWindowsClient.ClientInterface.Terminals.GetById(terminalId));
		if (terminal != null && terminal.Number != OrderingClient.Instance.TerminalNumber)
		{
			Syrator.Services.ServiceProvider.Instance.GetService<IInactivityService>().StartTimer();
		}
		base.OnFailed(terminalId);
	}

	public override void OnStarted(int terminalId)
	{
		base.Status = EndOfDayStatus.InEndOfDay;
		Syrator.Services.ServiceProvider.Instance.GetService<IInactivityService>().StopTimer();
		base.OnStarted(terminalId);
	}

	public OrderingEndOfDayService(ILogger<IEndOfDayService> logger)
		: base(logger)
	{
	}
}
