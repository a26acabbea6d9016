/*
 * Turns a login status into the message shown to the user. For AlreadyLoggedIn the client
 * interface is resolved from the global provider and the terminal is looked up by
 * duplicateTerminalId. The terminal's name is used, or "another terminal" when no terminal
 * matches, as with the default id 0. Failed, deleted and terminated logins share the invalid login
 * message. Other known statuses each map to their own resource message, and any unlisted status
 * yields "Unknown".
 */
using Syrator.Services;

namespace Pos.Windows.Ordering.Service;

public static class SecurityService
{
	public static string GetLoginError(Pos.InStoreClientService.Data.LoginStatus status, int duplicateTerminalId = 0)
	{
		string result;
		switch (status)
		{
		case Pos.InStoreClientService.Data.LoginStatus.AlreadyLoggedIn:
		{
			Pos.Clients.Terminal terminal = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>().GetTerminals().GetById(duplicateTerminalId);
			result = string.Format(Pos.Windows.Ordering.Resources.UserMessages.AlreadyLoggedIn, (terminal == null) ? "another terminal" : terminal.Name);
			break;
		}
		case Pos.InStoreClientService.Data.LoginStatus.Failed:
		// Deleted and terminated employees get the same message as a bad login, so the
		// reason stays hidden.
		case Pos.InStoreClientService.Data.LoginStatus.Deleted:
		case Pos.InStoreClientService.Data.LoginStatus.Terminated:
			result = Pos.Windows.Ordering.Resources.UserMessages.InvalidLogin;
			break;
		case Pos.InStoreClientService.Data.LoginStatus.DuplicatedCredentials:
			result = Pos.Windows.Ordering.Resources.UserMessages.DuplicateCredentials;
			break;
		case Pos.InStoreClientService.Data.LoginStatus.CardNotAllowed:
			result = Pos.Windows.Ordering.Resources.UserMessages.CantLoginWithCard;
			break;
		case Pos.InStoreClientService.Data.LoginStatus.FingerprintNotAllowed:
			result = Pos.Windows.Ordering.Resources.UserMessages.CantLoginWithFinger;
			break;
		case Pos.InStoreClientService.Data.LoginStatus.PINNotAllowed:
			result = Pos.Windows.Ordering.Resources.UserMessages.CantLoginWithPIN;
			break;
		case Pos.InStoreClientService.Data.LoginStatus.ReverificationFailed:
			result = Pos.Windows.Ordering.Resources.UserMessages.NotCurrentLoggedInEmployee;
			break;
		default:
			result = "Unknown";
			break;
		}
		return result;
	}
}
