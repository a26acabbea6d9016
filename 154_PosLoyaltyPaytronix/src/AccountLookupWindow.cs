/*
 * Builds a modal account search window in code and runs one Paytronix account query per Search
 * click. The typed text decides which field is queried, and the processor call runs behind a wait
 * display. Each returned row becomes a button that stores its account and closes the dialog with
 * true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Structures;
using Syrator.Windows;
using Pos.Loyalty.Paytronix.Messages;
using Pos.Windows;

namespace Pos.Loyalty.Paytronix
{
	/// <summary>
	/// Finds Paytronix accounts by e-mail (text with an @), phone (ten digits) or card number
	/// through the processor's account query, and lists one button per account found; a button
	/// closes the window with that account as SelectedAccount. Each row gives the printed card
	/// number, then the first and last name.
	/// </summary>
	public class AccountLookupWindow : PosBaseWindow
	{
		private readonly IPaytronixConnectionProperties _connectionProperties;
		private readonly ILoyaltyPaytronix _paytronixProcessor;
		private readonly TextBox _searchText = new TextBox { MinWidth = 300, Margin = new Thickness(5) };
		private readonly StackPanel _accounts = new StackPanel { Margin = new Thickness(5) };

		public AccountLookupWindow(IPaytronixConnectionProperties connectionProperties, PaytronixSettings paytronixSettings, ILoyaltyPaytronix paytronixProcessor)
		{
			_connectionProperties = connectionProperties;
			_paytronixProcessor = paytronixProcessor;
			Title = "Account Lookup";
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			SizeToContent = SizeToContent.WidthAndHeight;
			// Owned by the active POS window, so CenterOwner centers it over that window.
			Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

			var search = new Button { Content = "Search", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
			search.Click += (s, e) => Search();
			var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
			// Cancel closes the dialog with false and leaves SelectedAccount null.
			cancel.Click += (s, e) => DialogResult = false;
			var commands = new StackPanel { Orientation = Orientation.Horizontal };
			commands.Children.Add(_searchText);
			commands.Children.Add(search);
			commands.Children.Add(cancel);
			var content = new StackPanel();
			content.Children.Add(commands);
			content.Children.Add(_accounts);
			Content = content;
		}

		public AccountBinder SelectedAccount { get; private set; }

		private void Search()
		{
			var text = _searchText.Text.Trim();
			// Blank or whitespace-only input does nothing, and the previous results stay listed.
			if (text.Length == 0)
			{
				return;
			}

			var field = text.Contains("@") ? "email" : text.Length == 10 && text.All(char.IsDigit) ? "phone" : "cardnum";
			// Without a client interface, the employee and terminal ids fall back to 0. The header
			// uses the program id "PX" and no order id.
			var request = new AccountQueryRequest
			{
				headerInfo = _paytronixProcessor.GetHeaderInfo(_connectionProperties, "PX", PosWindowsClient.ClientInterface?.CurrentEmployeeId ?? 0, PosWindowsClient.ClientInterface?.CurrentTerminalId ?? 0, string.Empty)
			};
			request.accountQueries.Add(new accountQuery { name = field, value = text });

			// Old results are cleared before the call, so a failed or empty search leaves the list
			// empty.
			_accounts.Children.Clear();
			try
			{
				AccountQueryResponse response = null;
				// The call runs inside the wait action and writes response through the closure, so
				// response is read only after PerformWaitAction returns.
				WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor,
					() => response = _paytronixProcessor.Process<AccountQueryRequest, AccountQueryResponse>(request, _connectionProperties, "accountQuery", "transaction"));
				// A null response or one with no rows shows the not-found message.
				if (response?.rows == null || response.rows.Count == 0)
				{
					PosClientMessageBox.Show(Properties.Resources.AccountNotFound);
					return;
				}

				// Empty rows are skipped. Column 0 is the printed card number, and columns 1 and 2
				// are the names, which are null when absent.
				foreach (var row in response.rows.Where(r => r.Count > 0))
				{
					var account = new AccountBinder(row[0], CardHelper.MaskGiftCardNumber(row[0]), row.ElementAtOrDefault(1), row.ElementAtOrDefault(2));
					// Trim removes the spaces that missing names leave behind, so a row with only
					// a card number shows just the masked number.
					var button = new Button
					{
						Content = $"{account.FirstName} {account.LastName} {account.MaskedCardNumber}".Trim(),
						MinHeight = 50,
						Margin = new Thickness(5)
					};
					// Each button captures its own account. Setting DialogResult to true closes
					// the window with SelectedAccount set.
					button.Click += (s, e) =>
					{
						SelectedAccount = account;
						DialogResult = true;
					};
					_accounts.Children.Add(button);
				}
			}
			catch (Exception ex)
			{
				// Any failure of the query is shown as its message, and the window stays open for
				// another search.
				PosClientMessageBox.Show(ex.Message);
			}
		}
	}
}
