/*
 * A list of the open parties the current employee may act on, shown as selectable rows, with
 * optional page-up/page-down buttons in place of a scroll bar. UpdateParties takes a locked
 * snapshot of the client's parties. It filters them by ownership, transfers, job access and the
 * control's Show flags, and turns each one kept into a PartyModel. Selecting a row can cancel an
 * outgoing transfer or accept an incoming one, may ask for a table, then makes the party current
 * and passes the control to ParentPanel. The scroll viewer is found in OnLoaded, which also
 * enables refreshing through the _loaded flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Syrator.Foundation;
using Syrator.Windows;
using Pos.Settings;
using Pos.State;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;
using Pos.Windows.Models;
using Pos.Windows.Resources;

namespace Pos.Windows
{
	/// <summary>
	/// Interaction logic for UIPartyList.xaml
	/// </summary>
	public partial class UIPartyList : BaseUserControl, IUIControl
	{
		/// <summary>
		/// Set once the Loaded handler has found the scroll viewer. UpdateParties does nothing
		/// before that.
		/// </summary>
		private bool _loaded;
		private PartyListControl _sourceControl;
		private ScrollViewer _scrollViewer;

		public UIPartyList(PartyListControl partyControl)
		{
			DataContext = this;
			InitializeComponent();

			SourceControl = partyControl;
			Loaded += OnLoaded;

			_listBox.LayoutUpdated += OnListBoxLayoutUpdated;
		}

		public short Left { get; set; }

		public ObservableCollection<PartyModel> Collection { get; } = new ObservableCollection<PartyModel>();

		public IControlClickHandler ParentPanel { get; set; }

		/// <summary>
		/// Setting this copies the control's size and canvas position onto this element, so it
		/// needs a non-null value.
		/// </summary>
		public PartyListControl SourceControl
		{
			get
			{
				return _sourceControl;
			}

			set
			{
				_sourceControl = value;
				BindVisualAttributes();
			}
		}

		public short Top { get; set; }

		/// <summary>
		/// Builds the row model for one party. transferFrom is false when the current employee is
		/// sending the party, true when receiving it, and null otherwise. A row is enabled unless
		/// the party is being transferred to someone else (ToEmployeeId 0 means no target).
		/// </summary>
		private PartyModel AddTableButton(Party party)
		{
			Table table = null;

			string label = GetButtonDescription(party, out bool isTab, out table);
			ClientInterface client = PosWindowsClient.ClientInterface;

			bool? transferFrom = null;
			if (party.FromEmployeeId == client.CurrentEmployeeId)
			{
				transferFrom = false;
			}
			else if (party.ToEmployeeId == client.CurrentEmployeeId)
			{
				transferFrom = true;
			}

			bool enabled = party.ToEmployeeId == 0 || party.ToEmployeeId == PosWindowsClient.ClientInterface.CurrentEmployeeId;

			bool hasHoldItems = false;
			// Stops at the first order with held items. Null orders are skipped.
			if (party.Orders != null)
			{
				foreach (Order order in party.Orders.Values)
				{
					if (order != null && order.HasHeldItems())
					{
						hasHoldItems = true;
						break;
					}
				}
			}

			PartyModel model = new PartyModel(label, party.CreatedTime, party.Size, party.Balance, party.Id, isTab, transferFrom, table, enabled, hasHoldItems);

			return model;
		}

		private void BindVisualAttributes()
		{
			Width = _sourceControl.Width;
			Height = _sourceControl.Height;
			SetValue(Canvas.LeftProperty, (double)_sourceControl.Left);
			SetValue(Canvas.TopProperty, (double)_sourceControl.Top);
		}

		/// <summary>
		/// Produces the party name plus the other side of a pending transfer, for example
		/// "&lt;name&gt; from &lt;sender&gt;" for an incoming transfer or "&lt;name&gt; to
		/// &lt;receiver&gt;" for an outgoing one. The suffix is left off if that employee is not
		/// found. table is null when TableId is 0 or matches no table.
		/// </summary>
		private string GetButtonDescription(Party party, out bool isTab, out Table table)
		{
			table = null;
			isTab = false;

			ClientInterface client = PosWindowsClient.ClientInterface;
			isTab = party.IsTab;
			if (party.TableId != 0)
			{
				table = client.Settings.Tables.Values.FirstOrDefault(t => t.Id == party.TableId);
			}

			StringBuilder label = new StringBuilder();
			label.Append(client.GetPartyName(party));

			if (party.ToEmployeeId == client.CurrentEmployeeId)
			{
				Employee employee = client.Settings.Employees.GetById(party.FromEmployeeId);
				if (employee != null)
				{
					label.Append(" from ");
					label.Append(employee.DisplayName);
				}
			}
			else if (party.FromEmployeeId == client.CurrentEmployeeId)
			{
				Employee employee = client.Settings.Employees.GetById(party.ToEmployeeId);
				if (employee != null)
				{
					label.Append(" to ");
					label.Append(employee.DisplayName);
				}
			}

			return label.ToString();
		}

		/// <summary>
		/// Runs after every layout pass. It shows the arrow panel only when the content can scroll,
		/// and refreshes which arrows are usable. It does nothing until OnLoaded has found the
		/// scroll viewer.
		/// </summary>
		private void OnListBoxLayoutUpdated(object sender, EventArgs e)
		{
			if (_scrollViewer == null || !SourceControl.ShowArrowKeys)
			{
				return;
			}

			_scrollButtonsPanel.Visibility = _scrollViewer.ScrollableHeight > 0 ? Visibility.Visible : Visibility.Collapsed;
			UpdatePageUpDownButtons();
		}

		private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clearing SelectedItem below raises this handler again with no selection. The pattern
			// match ignores that case.
			if (_listBox.SelectedValue is PartyModel partyModel)
			{
				ClientInterface client = PosWindowsClient.ClientInterface;
				long partyId = partyModel.PartyId;
				Party party = client.Parties.GetById(partyId);
				if (party is null)
				{
					return;
				}

				// Ask for confirmation to stop transferring, if this employee was the one who initiated the transfer
				if (party.FromEmployeeId == client.CurrentEmployeeId)
				{
					// On Yes the transfer is cancelled and the row re-enabled, so the party then
					// opens as below. A failed cancel shows the error and leaves the row disabled.
					if (PosClientMessageBox.Show(UserMessages.AskUserIfTheyWantToCancelTransferringParties, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
					{
						try
						{
							client.CancelTransferringParties(new List<long> { party.Id });
							partyModel.IsPartyEnabled = true;
						}
						catch (Exception ex)
						{
							PosClientMessageBox.Show(ex.Message);
						}
					}
					else
					{
						_listBox.SelectedItem = null;
						return;
					}
				}

				if (partyModel.IsPartyEnabled)
				{

					int tableId = party.TableId;

					// Incoming transfer. Self-banking employees who are checked out must undo
					// checkout first. Yes accepts, No rejects the transfer, and Cancel just clears
					// the selection.
					if (party.ToEmployeeId == client.CurrentEmployeeId)
					{
						// Ask about accepting transfer
						bool isSelfBankingAndCheckedOut = client.IsCurrentEmployeeSelfBanking() & client.IsCurrentEmployeeCheckedOut();
						if (isSelfBankingAndCheckedOut)
						{
							PosClientMessageBox.Show(UserMessages.YouMustUndoCheckout);
							_listBox.SelectedItem = null;
							return;
						}

						MessageBoxResult messageBoxResult = PosClientMessageBox.Show(UserMessages.AcceptTransfer, MessageBoxButtonType.YesNoCancel, MessageBoxIconType.Question);
						try
						{
							if (messageBoxResult == MessageBoxResult.Yes)
							{
								client.AcceptParty(party.Id, tableId);
							}
							else if (messageBoxResult == MessageBoxResult.No)
							{
								client.CancelTransferringParties(new List<long>() { party.Id });
								return;
							}
							else
							{
								_listBox.SelectedItem = null;
								return;
							}
						}
						catch (Windows.Exceptions.ClientException ex)
						{
							PosClientMessageBox.Show(ex.Message);
							return;
						}

						// A party accepted without a table can be seated now. Cancel stops before
						// the party is made current.
						if (tableId == 0)
						{
							messageBoxResult = PosClientMessageBox.Show(UserMessages.SeatTransferAtTable, MessageBoxButtonType.YesNoCancel, MessageBoxIconType.Question);
							if (messageBoxResult == MessageBoxResult.Cancel)
							{
								return;
							}
							else if (messageBoxResult == MessageBoxResult.Yes)
							{
								tableId = SelectTable();
							}
						}
					}

					PartyController.SetCurrent(party);
					if (ParentPanel != null)
					{
						// The parent is first told to leave the current person. A default
						// PartyListControl carrying this party id is built if none is set. The
						// click is only forwarded when the control has an assigned behavior.
						ParentPanel.ProcessControlEvent(ButtonBehavior.ExitPerson, string.Empty);
						if (SourceControl is null)
						{
							SourceControl = new PartyListControl()
							{
								CornerRadius = 5,
								Height = 500,
								PartyId = partyId,
								Width = 800
							};
						}

						if (SourceControl.Behavior != ButtonBehavior.Unassigned)
						{
							ParentPanel.ProcessControlClick(SourceControl);
						}
					}

					_listBox.SelectedItem = null;
				}
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The scroll viewer is part of the ListBox template, so it can only be found after
			// loading.
			_scrollViewer = Utility.FindVisualChild<ScrollViewer>(_listBox);

			if (SourceControl.ShowArrowKeys)
			{
				_scrollButtonsPanel.Visibility = Visibility.Visible;
				if (_scrollViewer != null)
				{
					_scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
				}
			}

			_loaded = true;

			UpdateParties();
		}

		private void OnScrollDownClick(object sender, EventArgs e)
		{
			_scrollViewer.PageDown();
		}

		private void OnScrollUpClick(object sender, EventArgs e)
		{
			_scrollViewer.PageUp();
		}

		/// <summary>
		/// For rows whose model has a table, adds a small read-only table drawing into the template
		/// element named "_uiTable".
		/// </summary>
		private void OnTableLoaded(object sender, RoutedEventArgs e)
		{
			if (sender is Grid templateGrid)
			{
				if (templateGrid.DataContext is PartyModel partyModel && partyModel.Table != null)
				{
					PanelTable table = new PanelTable()
					{
						Color = new ColorInfo(163, 144, 144),
						Font = new Syrator.Foundation.FontInfo("Tahoma", 11.0f),
						Height = 50,
						SeatColor = new ColorInfo(246, 215, 160),
						TableId = partyModel.Table?.Id ?? 0,
						TextColor = new ColorInfo(0, 0, 0),
						Width = 50
					};

					UITable uiTable = new UITable(table)
					{
						VerticalAlignment = VerticalAlignment.Center,
						Margin = new Thickness(5, 0, 0, 0),
						IsReadOnly = true
					};

					if (templateGrid.FindName("_uiTable") is Grid tableGrid)
					{
						tableGrid.Children.Add(uiTable);
					}
				}
			}
		}

		/// <summary>
		/// Offers every table that is not deleted and not seated, and returns the chosen table id.
		/// It returns 0 when none is free, the dialog is not confirmed, or the selection is not an
		/// int.
		/// </summary>
		private int SelectTable()
		{
			ClientInterface client = PosWindowsClient.ClientInterface;

			ILocationSettings locationSettings = client.Settings;
			IEnumerable<Table> activeTables = locationSettings.Tables.Values.Where(t => !t.IsDeleted && !(client.GetTableState(t.Id).Status == TableStatus.Seated));
			if (activeTables.Count() == 0)
			{
				PosClientMessageBox.Show(UserMessages.NoTablesAvailable);
				return 0;
			}

			Pos.Windows.Controls.ButtonChooserDlg buttonChooserDlg = new Pos.Windows.Controls.ButtonChooserDlg();
			// Each button carries the table id in its Tag property
			buttonChooserDlg.Title = UserMessages.SelectATable;
			List<TableData> tableData = new List<TableData>();
			foreach (Table activeTable in activeTables)
			{
				TableData tableDatum = new TableData();
				int tableNumber = 0;
				int.TryParse(activeTable.Name, out tableNumber);
				// Names that are not numbers, or are "0", sort after all numbered tables and then
				// by name. "3", "12" and "Bar" come out in that order.
				tableDatum.Number = tableNumber == 0 ? int.MaxValue : tableNumber;
				tableDatum.Table = activeTable;
				tableData.Add(tableDatum);
			}
			foreach (TableData activeTable in tableData.OrderBy(t => t.Number).ThenBy(t => t.Table.Name))
			{
				Pos.Windows.Controls.ButtonChoice buttonChoice = new Pos.Windows.Controls.ButtonChoice();
				buttonChoice.Label = activeTable.Table.Name;
				buttonChoice.Tag = activeTable.Table.Id;
				buttonChooserDlg.ButtonChoices.Add(buttonChoice);
			}

			int selectedItem = 0;
			if (buttonChooserDlg.Show() == true && buttonChooserDlg.SelectedItem != null && buttonChooserDlg.SelectedItem is int)
			{
				selectedItem = (int)buttonChooserDlg.SelectedItem;
			}

			return selectedItem;
		}

		public void Update()
		{
			UpdateParties();
		}

		private void UpdatePageUpDownButtons()
		{
			// At the top only Down is enabled. Further down Up is enabled, and Down stays enabled
			// until the offset reaches the scrollable height.
			if (_scrollViewer != null && _scrollButtonsPanel.Visibility == Visibility.Visible)
			{
				double contentVerticalOffset = _scrollViewer.ContentVerticalOffset;
				double scrollHeight = _scrollViewer.ScrollableHeight;

				if (contentVerticalOffset > 0)
				{
					_scrollUp.IsEnabled = true;
					_scrollDown.IsEnabled = contentVerticalOffset >= scrollHeight ? false : true;
				}
				else
				{
					_scrollUp.IsEnabled = false;
					_scrollDown.IsEnabled = true;
				}
			}
		}

		private void UpdateParties()
		{
			if (!_loaded)
			{
				return;
			}

			// Cleared first, so an employee with no current job sees an empty list.
			Collection.Clear();
			ClientInterface client = PosWindowsClient.ClientInterface;
			EmployeeState employeeState = client.CurrentEmployeeState;

			if (employeeState == null || employeeState.CurrentJob == null)
			{
				return;
			}

			Job job = client.Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
			List<Party> parties;

			// Copies the open parties under the client's lock so the filtering below works on a
			// stable list.
			lock (client.LockObject)
			{
				parties = new List<Party>(client.Parties.Values.Where(party => !party.Closed));
			}

			foreach (Party party in parties.OrderBy(x => x.Name))
			{
				// Drops a party unless it is owned by or being transferred to the current
				// employee, or has a future order, or the job allows it. The job allows it when it
				// grants tab access and the party is a tab, or grants table access and the party
				// has a table, and every order's Training flag matches the job's.
				if (party.OwnerEmployeeId != client.CurrentEmployeeId &&
					party.ToEmployeeId != client.CurrentEmployeeId &&
					(job == null ||
					((!job.CanAccessAnyTab || !party.IsTab) &&
					(!job.CanAccessAnyTable || party.TableId == 0) ||
					!party.Orders.Values.All(i => i.Training == job.Training))) &&
					!party.Orders.Values.Any(i => i.IsFutureOrder))
				{
					continue;
				}

				// Show future orders, tables and tabs only when the control asks for them. Delivery drivers see every party.
				if (!(SourceControl.ShowFutureOrders && party.Orders.Values.Any(i => i.IsFutureOrder || (i.FutureOrder != null && i.FutureOrder.IsBeingEdited))) &&
					(!SourceControl.ShowTables || party.TableId == 0 || party.Orders.Values.Any(i => i.IsFutureOrder)) &&
					(!SourceControl.ShowTabs || !party.IsTab || party.Orders.Values.Any(i => i.IsFutureOrder)) &&
					(job == null || !job.IsDeliveryDriver))
				{
					continue;
				}

				Collection.Add(AddTableButton(party));
			}

			_listBox.SelectedItem = null;
		}

		/// <summary>
		/// Refreshes our list of parties when we become visible. Below the map is a
		/// background for the parties list which changes color when we change into a
		/// Delivery Driver Mode (Driving/Break). When this background changes and our
		/// parties have shadows on them, the rendering of the shadows don't fully
		/// update, leaving artifacts on the screen.  To get around the issue, just force
		/// a refresh when we become visible
		/// </summary>
		private void BaseUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				UpdateParties();
			}
		}
	} //End partial class UIPartyList

	public class TableData
	{
		public int Number { get; set; }
		public Pos.Table Table { get; set; }
	}
} //End namespace Pos.Windows
