namespace Pos.Windows
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using Syrator.Windows;

	/// <summary>
	/// Interaction logic for UIChickenPanelModItemNavigator.xaml
	/// </summary>
	public partial class UIChickenPanelModItemNavigator : BaseUserControl, INotifyPropertyChanged, IUIControl
	{
		#region Public properties

		#region IUIControl
		/// <summary>
		/// Gets or sets the (containing) panel of this control.
		/// </summary>
		public UIPanel ParentPanel { get; set; }
		#endregion

		#region Bound Properties
		/// <summary>
		/// The inner mod group panel control.
		/// </summary>
		public Pos.PanelModItemNavigator SourceControl
		{
			get
			{
				return _sourceControl;
			}

			set
			{
				_sourceControl = value;
				// Assigning a new source re-runs the binding, which inserts one more border at
				// index 0 of the grid each time; earlier borders are not removed.
				BindVisualAttributes();
			}
		}

		public new double Width
		{
			get
			{
				return base.Width;
			}

			set
			{
				base.Width = value;
				// The source stores sizes as short, so the double is truncated, e.g. 450.7 becomes
				// 450.
				_sourceControl.Width = (short)base.Width;
			}
		}

		public new double Height
		{
			get
			{
				return base.Height;
			}

			set
			{
				base.Height = value;
				_sourceControl.Height = (short)base.Height;
			}
		}

		public short Left
		{
			get
			{
				return _sourceControl.Left;
			}

			set
			{
				_sourceControl.Left = value;
			}
		}

		public short Top
		{
			get
			{
				return _sourceControl.Top;
			}

			set
			{
				_sourceControl.Top = value;
			}
		}
		#endregion
		#endregion

		#region Public events

		/// <summary>
		/// Occures when a child button is clicked
		/// </summary>
		public EventHandler ButtonClick;

		#endregion

		#region Private fields

		/// <summary>
		/// The panel group children controls.
		/// </summary>
		private Pos.PanelModItemNavigator _sourceControl;

		/// <summary>
		/// The current visible page
		/// </summary>
		private int _currentPage = 0;

		/// <summary>
		/// a list of all uicontrols that are placed on this panel.
		/// </summary>
		private readonly List<NumericUpDownCtrl> _buttons = new List<NumericUpDownCtrl>();

		/// <summary>
		/// A dictionary of all pages where int is the page number and list the buttons
		/// </summary>
		private readonly Dictionary<int, List<NumericUpDownCtrl>> _pages = new Dictionary<int, List<NumericUpDownCtrl>>();

		#endregion

		#region Constructors

		/// <summary>
		/// The source control must be set before any Width or Height assignment, since those
		/// setters write through to it.
		/// </summary>
		public UIChickenPanelModItemNavigator(Pos.PanelModItemNavigator panelModGroup)
		{
			InitializeComponent();

			DataContext = this;
			// Goes through the property so the visual attributes are bound from the source right
			// away.
			SourceControl = panelModGroup;

			// Paging needs the wrap panel's ActualWidth and ActualHeight, which are zero until
			// layout has run, so pages are first built on Loaded.
			Loaded += UIChickenPanelModItemNavigator_Loaded;
		}

		#endregion

		private void AddButton(Pos.PanelButton panelButton, Item item)
		{
			panelButton.Behavior = ButtonBehavior.PriceLookup;
			panelButton.Text = item == null ? "Item" : item.Name;

			// Every counter is capped at 12 regardless of the MaxValue default of the control.
			NumericUpDownCtrl button = new NumericUpDownCtrl(panelButton)
										   {
											   LabeText = panelButton.Text,
											   MaxValue = 12,
											   Height = panelButton.Height,
											   HorizontalAlignment = HorizontalAlignment.Left,
											   Margin = new Thickness(10, 10, 0, 0),
											   VerticalAlignment = VerticalAlignment.Top,
											   Width = 450,
											   Tag = item
										   };
			_buttons.Add(button);
		}

		/// <summary>
		/// Adds the given amount to the counter of the item
		/// </summary>
		/// <param name="itemId">The id of the item</param>
		/// <param name="addValue">the amount to add</param>
		public void AddValue(int itemId, int addValue)
		{
			foreach (NumericUpDownCtrl button in _buttons)
			{
				// Every counter tagged with a matching id is changed, so duplicate items in the
				// list each get the amount. The setter writes the sum as it is; 10 plus 5 shows
				// 15, above the cap of 12, and a negative amount can make it negative.
				if (button.Tag is Item && itemId == ((Item)button.Tag).Id)
				{
					button.Value += addValue;
				}
			}
		}

		/// <summary>
		/// Binds the panel control's visual attributes to their corresponding view properties.
		/// </summary>
		private void BindVisualAttributes()
		{
			Width = SourceControl.Width;
			Height = SourceControl.Height;
			SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
			SetValue(Canvas.TopProperty, (double)SourceControl.Top);

			// Only the RGB channels are copied, so the alpha of the source colours is dropped;
			// transparency comes from BackgroundOpacity on the border.
			var borderColour = new SolidColorBrush(Color.FromRgb(SourceControl.BorderColor.R, SourceControl.BorderColor.G, SourceControl.BorderColor.B));
			borderColour.Freeze();
			var backgroundColor = new SolidColorBrush(Color.FromRgb(SourceControl.BackgroundColor.R, SourceControl.BackgroundColor.G, SourceControl.BackgroundColor.B));
			backgroundColor.Freeze();

			_scrollDown.Background = backgroundColor;
			_scrollDown.BorderBrush = backgroundColor;
			_scrollUp.Background = backgroundColor;
			_scrollUp.BorderBrush = backgroundColor;

			Border b = new Border
						   {
							   Background = backgroundColor,
							   BorderBrush = borderColour,
							   BorderThickness = new Thickness(2),
							   CornerRadius = new CornerRadius(SourceControl.CornerRadius),
							   Height = SourceControl.Height,
							   Opacity = SourceControl.BackgroundOpacity,
							   Width = SourceControl.Width
						   };

			// The border spans all three grid rows and is inserted first, so it is drawn behind
			// the wrap panel and the page buttons.
			b.SetValue(Grid.RowSpanProperty, 3);
			_grid.Children.Insert(0, b);
		}

		/// <summary>
		/// Is called when a button in this control is clicked.
		///
		/// This method will get the item from the button and call all eventhandlers that are attached to the buttonevent.
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the eventargs</param>
		private void Button_Click(object sender, EventArgs e)
		{
			if (ButtonClick != null)
			{
				// Throws if the sender is not a Button whose Tag is an Item or null.
				var item = (Item)((Button)sender).Tag;
				ButtonClick(item, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns a list of the items with their count
		/// </summary>
		/// <returns>a list of all items and their count</returns>
		public List<ItemsValue> GetItemsWithCount()
		{
			var result = new List<ItemsValue>();
			foreach (NumericUpDownCtrl button in _buttons)
			{
				// Counters at zero, or whose text does not parse, are left out of the result.
				if (button.Value > 0)
				{
					result.Add(new ItemsValue { Item = button.Tag as Item, Value = button.Value });
				}
			}

			return result;
		}

		/// <summary>
		/// Calculates the buttons on this control for paging
		/// </summary>
		private void CalculatePages()
		{
			_pages.Clear();
			if (_buttons.Count != 0)
			{
				_currentPage = 0;

				var first = _buttons[0];
				// The wrap panel runs horizontally only when two counters plus their margins fit
				// across it; e.g. width 450 and margin 10,10,0,0 need more than 930.
				if (m_mainWrapPanel.ActualWidth > first.Width * 2 + (first.Margin.Left * 2 + first.Margin.Right))
				{
					m_mainWrapPanel.Orientation = Orientation.Horizontal;
				}
				else
				{
					m_mainWrapPanel.Orientation = Orientation.Vertical;
				}
				// Spreads one extra top margin over all counters; e.g. 4 counters with top margin
				// 10 give (5 * 10) / 4 = 12 after integer division.
				var margin = (int)((_buttons.Count + 1) * first.Margin.Top) / _buttons.Count;

				var amountWidth = (int)(m_mainWrapPanel.ActualWidth / (first.Width + margin));
				var amountHeight = (int)(m_mainWrapPanel.ActualHeight / (first.Height + margin));

				if (_buttons.Count > amountHeight * amountWidth)
				{
					_pageBtnGrid.Visibility = Visibility.Visible;
				}
				else
				{
					_pageBtnGrid.Visibility = Visibility.Collapsed;
				}

				// Showing or hiding the page buttons changes the height left for the wrap panel,
				// so layout is updated and the fit is measured again.
				m_mainWrapPanel.UpdateLayout();

				amountWidth = (int)(m_mainWrapPanel.ActualWidth / (first.Width + margin));
				amountHeight = (int)(m_mainWrapPanel.ActualHeight / (first.Height + margin));

				// The counter starts at 1 and restarts at 2 after a page break because the button
				// that causes the break is already the first on the new page; each page holds
				// amountWidth * amountHeight counters. If that product is zero, every counter gets
				// a page of its own.
				int currentAmount = 1;
				foreach (NumericUpDownCtrl button in _buttons)
				{
					if (currentAmount > amountWidth * amountHeight)
					{
						++_currentPage;
						currentAmount = 2;
					} else
					{
						currentAmount++;
					}

					if (!_pages.ContainsKey(_currentPage))
					{
						_pages[_currentPage] = new List<NumericUpDownCtrl>();
					}

					_pages[_currentPage].Add(button);
				}
			}

			// Pages are always shown from the first one; with no counters _pages stays empty and
			// both scroll buttons end up disabled.
			_currentPage = 0;

			_scrollDown.IsEnabled = _pages.Count > 0 && _currentPage < _pages.Count - 1;
			_scrollUp.IsEnabled = _currentPage > 0;
		}

		/// <summary>
		/// Shows the next page
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the eventargs</param>
		private void ScrollDown_Click(object sender, RoutedEventArgs e)
		{
			// Relies on the button being disabled on the last page; the index itself is not
			// bounds-checked.
			++_currentPage;
			ShowCurrentPage();

			if (_currentPage == _pages.Keys.Count - 1)
			{
				_scrollDown.IsEnabled = false;
			}

			_scrollUp.IsEnabled = true;
		}

		/// <summary>
		/// Scroll to the previous page
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the eventargs</param>
		private void ScrollUp_Click(object sender, RoutedEventArgs e)
		{
			--_currentPage;
			ShowCurrentPage();

			if (_currentPage == 0)
			{
				_scrollUp.IsEnabled = false;
			}

			_scrollDown.IsEnabled = true;
		}

		/// <summary>
		/// Shows the current page
		/// </summary>
		private void ShowCurrentPage()
		{
			// A page index missing from _pages leaves the panel empty instead of failing.
			m_mainWrapPanel.Children.Clear();
			if (_pages.ContainsKey(_currentPage))
			{
				foreach (NumericUpDownCtrl button in _pages[_currentPage])
				{
					m_mainWrapPanel.Children.Add(button);
				}
			}
		}

		/// <summary>
		/// Sets all the buttons on this control
		/// </summary>
		/// <param name="items"> the items to show</param>
		public void SetButtons(IEnumerable<Item> items)
		{
			// Old counters are discarded and the page map emptied so CalculatePages starts from
			// clean state.
			_buttons.Clear();
			_pages.Clear();

			foreach (Item item in items)
			{
				PanelButton panel = PanelButton.CreateFromTemplate(_sourceControl.ButtonTemplate);
				panel.Text = item.Name;
				AddButton(panel, item);
			}

			//determine the amount of columns that will fit on the control depending on the orientation.

			if (IsLoaded)
			{
				CalculatePages();
				ShowCurrentPage();
			}
		}

		#region Local Event Handlers
		private void UIChickenPanelModItemNavigator_Loaded(object sender, RoutedEventArgs e)
		{
			CalculatePages();
			ShowCurrentPage();
		}

		#endregion
	}

	#region Supporting Classes

	/// <summary>
	/// Item with quantity structure
	/// </summary>
	public struct ItemsValue
	{
		/// <summary>
		/// Gets or sets the item
		/// </summary>
		public Item Item { get; set; }

		/// <summary>
		///Gets or sets the value
		/// </summary>
		public int Value { get; set; }
	}
	#endregion
}
