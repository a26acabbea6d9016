/*
 * Validation checks for each interprocess message kind and for service details, each answering
 * with a boolean.
 */
using Pos.InterprocessCommunication.Messages;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces;

public interface IMessageValidator
{
    bool IsValidInterprocessMessage(InterprocessMessage message);
    bool IsValidServiceDetails(ServiceDetails serviceCredentials);
    bool IsValidTerminalInstallMessage(TerminalInstallMessage message);
    bool IsValidTerminalStatusMessage(TerminalStatusMessage message);
    bool IsValidTerminalConnectionMessage(TerminalConnectionMessage message);
}
