/*
 * Shows a modal employee verification window for clock in or out, log in or out, break start or
 * end, or reverification of one employee. Each public prompt only chooses a caption and
 * instruction pair and passes it to ShowDialog. ShowDialog resolves its dependencies from the
 * global service provider, builds the view model and a window sized to the owner, and blocks until
 * the window closes. It then detaches the view model from the device manager and returns the
 * result the view model recorded. The dynamic prompts pass 0 as the reverification employee id.
 */
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.ViewModels;
using Pos.Windows.Ordering.Windows;
using Pos.Windows.Service;
using System.Windows;

namespace Pos.Windows.Ordering.Service;

public class EmployeeVerificationDialogService : IEmployeeVerificationDialogService
{
	public EmployeeVerificationResult PromptForDynamicClockInOut(Window owner)
	{
		var descriptions = (EditorCaptions.ClockInOrOut, EditorCaptions.ClockInOrOutInstructions);
		return ShowDialog(owner, descriptions, reverificationEmployeeId: 0);
	}

	public EmployeeVerificationResult PromptForDynamicLogInOut(Window owner)
	{
		var descriptions = (EditorCaptions.LogInOrOut, EditorCaptions.LogInOrOutInstructions);
		return ShowDialog(owner, descriptions, reverificationEmployeeId: 0);
	}

	public EmployeeVerificationResult PromptForDynamicStartEndBreak(Window owner)
	{
		var descriptions = (EditorCaptions.BreakStartOrEnd, EditorCaptions.BreakStartOrEndInstructions);
		return ShowDialog(owner, descriptions, reverificationEmployeeId: 0);
	}

	/// <summary>
	/// This is the only prompt that passes a real employee id, so the view model can check the
	/// verifying employee against it.
	/// </summary>
	public EmployeeVerificationResult PromptForReverification(Window owner, int reverificationEmployeeId)
	{
		var descriptions = (EditorCaptions.EmployeeReverification, EditorCaptions.EmployeeReverficationInstructions);
		return ShowDialog(owner, descriptions, reverificationEmployeeId);
	}

	private EmployeeVerificationResult ShowDialog(Window owner, (string Name, string Description) descriptions, int reverificationEmployeeId)
	{
		// Services are resolved on every call, so each dialog uses whatever the provider returns
		// at that moment.
		ILocationSettings locationSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>();
		IEmployeeVerification employeeVerification = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IEmployeeVerification>();
		Pos.Windows.Ordering.Model.IDeviceManagerService deviceManagerService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Ordering.Model.IDeviceManagerService>();
		ILoggerFactory loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>();
		IPosConsentBoxService posConsentService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPosConsentBoxService>();
		// The variable PIN option is read from the location settings each time a dialog is built.
		EmployeeVerificationViewModel employeeVerificationViewModel = new EmployeeVerificationViewModel(employeeVerification, locationSettings.Options.Location.EnableVariablePin, descriptions.Name, descriptions.Description, deviceManagerService, loggerFactory.CreateLogger<EmployeeVerificationViewModel>(), posConsentService, reverificationEmployeeId);
		// The window copies the owner's width and height so it covers the owner window.
		EmployeeVerificationWindow employeeVerificationWindow = new EmployeeVerificationWindow(employeeVerificationViewModel)
		{
			Owner = owner,
			Width = owner.Width,
			Height = owner.Height
		};
		// The window is assigned only while the view model's reference is still null, so a
		// reference that is already set is kept.
		if (employeeVerificationViewModel.Window == null)
		{
			employeeVerificationViewModel.Window = employeeVerificationWindow;
		}
		// ShowDialog blocks until the window closes, so the device manager unsubscribe and the
		// result read happen only after the user has finished.
		employeeVerificationWindow.ShowDialog();
		employeeVerificationViewModel.UnsubscribeDeviceManager();
		return employeeVerificationViewModel.EmployeeVerificationResult;
	}
}
