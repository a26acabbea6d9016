using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.CustomControls.Converters;
using Pos.Kitchen.Interfaces.EventArguments;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Kitchen.CustomControls
{
	/// <summary>
	/// The grid found under this name hosts one ItemPageControl per page; every page operation
	/// returns early or uses it, so it must exist before any item is placed.
	/// </summary>
	[TemplatePart(Name = "PART_MainGrid", Type = typeof(Grid))]
	public class ItemGridControl : Control
	{
		#region Properties

		/// <summary>
		/// Replacing the collection rebuilds the page. Changes inside the same collection do not
		/// reach this callback.
		/// </summary>
		public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.Register("ItemSource", typeof(ObservableCollection<IItemViewModel>), typeof(ItemGridControl), new FrameworkPropertyMetadata(null, ItemSourcePropertyChanged));
		/// <summary>
		/// ClearControl sets this to 1 and each new page takes the current value before it is
		/// incremented. The first page therefore gets index 1 and the count then reads 2.
		/// </summary>
		public static readonly DependencyProperty TotalPagesProperty = DependencyProperty.Register("TotalPages", typeof(int), typeof(ItemGridControl), new PropertyMetadata(0));
		/// <summary>
		/// Zero-based count of items skipped when ItemSource is replaced. A value past the end
		/// shows the last page instead.
		/// </summary>
		public static readonly DependencyProperty ItemIndexToDisplayProperty = DependencyProperty.Register("ItemIndexToDisplay", typeof(int), typeof(ItemGridControl), new PropertyMetadata(0));

		private readonly List<ItemPageControl> _itemPageControls = new List<ItemPageControl>();
		private readonly object _updateLayoutLock = new object();

		private IItemDisplayViewModel _itemDisplayViewModel;

		private Grid _mainGrid;

		/// <summary>
		/// False while an ItemSource change rebuilds the page, so OnSizeChanged does not start a
		/// second rebuild in the middle of it.
		/// </summary>
		private bool _refreshPageOnHeightChanged;

		public ObservableCollection<IItemViewModel> ItemSource
		{
			get { return (ObservableCollection<IItemViewModel>)GetValue(ItemSourceProperty); }
			set { SetValue(ItemSourceProperty, value); }
		}

		public int TotalPages
		{
			get { return (int)GetValue(TotalPagesProperty); }
			set { SetValue(TotalPagesProperty, value); }
		}

		public int ItemIndexToDisplay
		{
			get { return (int)GetValue(ItemIndexToDisplayProperty); }
			set { SetValue(ItemIndexToDisplayProperty, value); }
		}

		#endregion

		#region Events

		private event EventHandler<PageUpdatedEventArgs> PagesConstructed;

		#endregion

		#region Constructor

		static ItemGridControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemGridControl), new FrameworkPropertyMetadata(typeof(ItemGridControl)));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clear all created page and grid controls and reset page counters
		/// </summary>
		private void ClearControl()
		{
			// Every item is reset so that items which do not fit on the new page keep no page
			// index from an earlier layout. ItemSource must be non-null here.
			foreach (var itemViewModel in ItemSource)
			{
				itemViewModel.PageIndex = 0;
			}

			foreach (var itemPageControl in _itemPageControls)
			{
				itemPageControl.CleanPage();
			}

			_itemPageControls.Clear();

			// Set to 1 so the page created next takes index 1.
			TotalPages = 1;

			_mainGrid.Children.Clear();
		}

		/// <summary>
		/// Create an item control based on a view model
		/// </summary>
		/// <param name="itemViewModel">An item view model</param>
		/// <returns>An item control</returns>
		private ItemControl CreateItemControl(IItemViewModel itemViewModel)
		{
			return new ItemControl { DataContext = itemViewModel };
		}

		/// <summary>
		/// Create an item page control
		/// </summary>
		/// <returns>An item page control</returns>
		private ItemPageControl CreateItemPageControl()
		{
			// Each page shares the grid's DataContext, which its CurrentPageIndex visibility
			// binding needs.
			var control = new ItemPageControl
			{
				DataContext = DataContext,
				PageIndex = TotalPages++
			};

			_mainGrid.Children.Add(control);
			// The template is applied right away so the page's stack panel exists before
			// TryAddItemControl runs.
			control.ApplyTemplate();

			// TryAddItemControl reads Tag as this page's height limit. If the grid has not been
			// laid out yet this is 0, and no item with height fits.
			control.Tag = _mainGrid.ActualHeight;

			_itemPageControls.Add(control);

			return control;
		}

		/// <summary>
		/// Takes the grid of the template and the item display view model of the DataContext: its
		/// requests for the next and previous items page the grid, and it is told when a page is built.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_mainGrid = (Grid)Template.FindName("PART_MainGrid", this);
			_itemDisplayViewModel = DataContext as IItemDisplayViewModel;
			if (_itemDisplayViewModel != null)
			{
				_itemDisplayViewModel.NextItemSetRequested -= DisplayNextSetOfItems;
				_itemDisplayViewModel.NextItemSetRequested += DisplayNextSetOfItems;
				_itemDisplayViewModel.PreviousItemSetRequested -= DisplayPreviousSetOfItems;
				_itemDisplayViewModel.PreviousItemSetRequested += DisplayPreviousSetOfItems;
				PagesConstructed -= _itemDisplayViewModel.OnItemsDisplayBuilt;
				PagesConstructed += _itemDisplayViewModel.OnItemsDisplayBuilt;
			}

			SizeChanged -= OnSizeChanged;
			SizeChanged += OnSizeChanged;
			_refreshPageOnHeightChanged = true;
			if (ItemSource != null)
			{
				RefreshPage(true, ItemSource.Skip(ItemIndexToDisplay));
			}
		}

		/// <summary>
		/// Called when the item source property changes
		/// </summary>
		private static void ItemSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var itemGridControl = (ItemGridControl)d;

			itemGridControl._refreshPageOnHeightChanged = false;

			// When no template has been applied, only ApplyTemplate runs and no page is built. The
			// flag stays false on this path.
			if (itemGridControl._mainGrid == null)
			{
				itemGridControl.ApplyTemplate();
				return;
			}

			IEnumerable<IItemViewModel> itemSource = itemGridControl.ItemSource;

			if (itemSource != null)
			{
				var itemIndexToDisplay = itemGridControl.ItemIndexToDisplay;
				// An index past the end shows the last page by filling backwards from the final
				// item. For example, with 5 items and an index of 5 it fills from item 5 upward.
				// An empty source fills from 0 and gives an empty page.
				if (itemIndexToDisplay + 1 > itemGridControl.ItemSource.Count())
				{
					itemGridControl.RefreshPageFromBottomItem(itemGridControl.ItemSource.Count());
				}
				else
				{
					itemSource = itemSource.Skip(itemIndexToDisplay);
					itemGridControl.RefreshPage(true, itemSource);
				}
			}

			itemGridControl._refreshPageOnHeightChanged = true;
		}

		/// <summary>
		/// Get and display the next set of items based on the current data context and item source
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DisplayNextSetOfItems(object sender, EventArgs e)
		{
			if (ItemSource == null) return;

			// Positions are 1-based, so skipping LastItemPosition starts at the next unseen item.
			var itemIndexToDisplay = ((IItemDisplayViewModel)DataContext).LastItemPosition;

			// The last item is already shown, so paging forward wraps to the first item. For
			// example, with 12 items and LastItemPosition 12 the page restarts at item 1.
			if (((IItemDisplayViewModel)DataContext).LastItemPosition == ItemSource.Count())
			{
				itemIndexToDisplay = 0;
			}

			RefreshPage(false, ItemSource.Skip(itemIndexToDisplay));
		}

		/// <summary>
		/// Get and display the previous set of items based on the current data context and item source
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DisplayPreviousSetOfItems(object sender, EventArgs e)
		{
			if (ItemSource == null) return;

			// This is the number of items above the current page. For example, FirstItemPosition 7
			// fills backwards from item 6. When it is 0 the first page is showing, so paging back
			// wraps to fill from the end of the list.
			var itemModifierIndex = ((IItemDisplayViewModel)DataContext).FirstItemPosition - 1;
			var itemCount = itemModifierIndex == 0 ? ItemSource.Count() : itemModifierIndex;

			RefreshPageFromBottomItem(itemCount);
		}

		/// <summary>
		/// Reverse the list of view models, create pages, iterate until the size available is full,
		/// finalize binding and connections, and raise the pages constructed event
		/// </summary>
		/// <param name="bottomItemIndex">The last index of the view model collection to display</param>
		private void RefreshPageFromBottomItem(int bottomItemIndex)
		{
			// Items are fed nearest-first and each one is inserted at the top, so the page ends
			// with item bottomItemIndex at the bottom and keeps the list order.
			var itemSource = ItemSource.Take(bottomItemIndex).Reverse();

			RefreshPage(false, itemSource, true);
		}

		/// <summary>
		/// Called when the size of the page area changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Width changes never trigger a rebuild.
			if (!e.HeightChanged || !_refreshPageOnHeightChanged) return;

			IEnumerable<IItemViewModel> itemSource = ItemSource;
			if (itemSource == null) return;
			var itemIndexToDisplay = ((IItemDisplayViewModel)DataContext).FirstItemPosition - 1;
			// Clamped because FirstItemPosition is 0 before anything has been shown.
			var skipIndex = itemIndexToDisplay >= 0 ? itemIndexToDisplay : 0;
			itemSource = itemSource.Skip(skipIndex);

			RefreshPage(true, itemSource);
		}

		/// <summary>
		/// Raise an event for page construction completion
		/// </summary>
		/// <param name="keepSelectedIndex">A true/false to determine the next index selection after refreshing pages</param>
		private void RaisePagesConstructed(bool keepSelectedIndex)
		{
			PagesConstructed?.Invoke(this, new PageUpdatedEventArgs { KeepSelectedIndex = keepSelectedIndex });
		}

		/// <summary>
		/// Clear out the page and grid controls and display a new set of items
		/// </summary>
		/// <param name="keepSelectedIndex">A true/false to determine the next index selection after refreshing pages</param>
		/// <param name="itemsToDisplay">An enumeration of item view models to display</param>
		/// <param name="reverseList">A true/false value to determine if the item list should be displayed in reverse</param>
		private void RefreshPage(bool keepSelectedIndex, IEnumerable<IItemViewModel> itemsToDisplay, bool reverseList = false)
		{
			// Nothing is cleared or rebuilt while the display is hidden, so the previous page
			// stays as it is.
			if (_itemDisplayViewModel == null || !_itemDisplayViewModel.Show || _mainGrid == null) return;

			ClearControl();

			CreateSinglePage(keepSelectedIndex, itemsToDisplay, reverseList);
		}

		/// <summary>
		/// Create page and grid controls to display passed in view models
		/// </summary>
		/// <param name="keepSelectedIndex">A true/false to determine the next index selection after refreshing pages</param>
		/// <param name="itemsToDisplay">An enumeration of item view models to display</param>
		/// <param name="reverseList">A true/false value to determine if the item list should be displayed in reverse</param>
		private void CreateSinglePage(bool keepSelectedIndex, IEnumerable<IItemViewModel> itemsToDisplay, bool reverseList = false)
		{
			if (ItemSource == null) return;

			// Only one page is built per call. Items that do not fit are left for the next paging
			// step.
			var itemPageControl = CreateItemPageControl();

			var bumpIndex = 1;

			foreach (var itemViewModel in itemsToDisplay)
			{
				var itemControl = CreateItemControl(itemViewModel);

				var result = itemPageControl.TryAddItemControl(itemControl, bumpIndex, reverseList);

				// Stops at the first item that does not fit, even if a later, shorter one would.
				// The page always holds a contiguous run of items.
				if (result == false) break;

				bumpIndex++;
			}

			if (reverseList)
			{
				// During a reverse fill the bump numbers were assigned from the bottom up.
				// ItemControls is in display order, so this renumbers from 1 at the top. For
				// example, 3, 2, 1 becomes 1, 2, 3.
				var startBumpNumber = 1;
				itemPageControl.ItemControls.ForEach(x =>
				{
					var viewModel = (IItemViewModel)x.DataContext;
					viewModel.BumpNumber = startBumpNumber++;
				});
			}

			itemPageControl.SetCustomBindings();

			// Raised once per rebuild, after bump numbers and bindings are final.
			RaisePagesConstructed(keepSelectedIndex);
		}

		#endregion
	}
}
