/*
 * Sends text typed into a XAML TextBox, or passed in directly, to the customer display as two
 * lines, and logs any error instead of throwing it.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Pos.Windows.Ordering
{

	/// <summary>
	/// Wrapper class for CustomerDisplayManager.
	/// - Provides event handlers to use in XAML
	/// </summary>
	public class CustomerDisplayController
	{
		/// <summary>The Logger object we should use for writing the error messages.</summary>
		private readonly ILogger _logger;

		public CustomerDisplayController(ILogger logger)
		{
			_logger = logger;
		}

		private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
		{
			_logger?.LogError(exception, $"CustomerDisplayManager error in {callingMethod}");

		}

		public void OnNewCustomerControllerTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (sender is TextBox)
				{
					var senderText = sender as TextBox;
					SplitAndDisplayText(senderText.Text);
				}				
			}
			catch (Exception exception)
			{
				// The string argument fills the CallerMemberName parameter, so the method name is
				// written into the log explicitly.
				LogError(exception, "OnNewCustomerControllerTextChanged");
			}
		}

		public void SetText(string text)
		{
			try
			{
				SplitAndDisplayText(text);
			}
			catch (Exception exception)
			{
				LogError(exception, "SetText");
			}
		}

		/// <summary>
		/// Splits at 20 characters with no further limit. For example, a 45-character text gives 20
		/// characters on the upper line and the remaining 25 on the lower, leaving any trimming to
		/// the display. A null text throws here, and the public caller catches it.
		/// </summary>
		private void SplitAndDisplayText(string text)
		{
			var upper = string.Empty;
			var lower = string.Empty;

			if (text.Length <= 20)
			{
				upper = text;
			}
			else
			{
				upper = text.Substring(0, 20);
				lower = text.Substring(20, text.Length - 20);
			}

			CustomerDisplayManager.UpdateDisplay(upper, lower);
		}
	}
}
